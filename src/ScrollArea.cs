/*
 * Moves a target transform so that contentExtents, offset by the target's local position, lines up
 * inside boundExtents. Each LateUpdate, unless isAnchored, decaying momentum is applied first.
 * Soft edges and paging then ease the target toward a goal by the smoothing fraction per frame.
 * Hard clamping runs last, on any axis not marked soft, even while anchored. ScrollTouchArea
 * drives it by setting isAnchored and momentum and by calling ScrollBy.
 */
using UnityEngine;

/// <summary>
/// A specialised component for controlling a set of rectangular bounds 
/// that will scroll it's target (actual) rectangular bounds, vertically and horizontally
/// The scroll area has some methods to "page", "lock" or restrict movement as required.
/// 
/// The scroll area should handle its own smoothness.
/// 
/// The scroll area just lerps the view to be constrained
/// by the bounds given.
/// </summary>
public class ScrollArea : MonoBehaviour 
{
	/// <summary>
	/// While true, momentum, soft edges and paging are all skipped, and only hard clamping still
	/// acts.
	/// </summary>
	public bool isAnchored;

	public Transform target;
	public Rect boundExtents;
	public Rect contentExtents;

	/// <summary>
	/// Per-frame displacement, multiplied by 0.9 each LateUpdate before use. A start of 1 moves
	/// about 0.9, then 0.81, then 0.73, and adds up to about 9 in all.
	/// </summary>
	public float momentumX;
	public float momentumY;
	/// <summary>
	/// Fraction of the remaining gap closed each frame by soft edges and paging. At 0.1 the gap
	/// shrinks to 0.9 of itself every frame.
	/// </summary>
	public float smoothing = 0.1f;

	public Vector3 movement = Vector3.zero;
	/// <summary>
	/// Locks zero an axis only in ScrollBy. Easing and clamping can still move a locked axis.
	/// </summary>
	public bool lockX = true;
	public bool lockY;
	public bool softX;
	public bool softY = true;
	public bool paginateY;
	public bool paginateX;
	public bool debug = true;

	private Vector3 targetLocalPosition
	{
		get { return target.transform.localPosition; }
	}

	private Vector3 targetWorldPosition
	{
		get { return target.transform.position; }
	}

	void LateUpdate() 
	{
		if (! isAnchored)
		{
			momentumX = momentumX * 0.9f;
			momentumY = momentumY * 0.9f;
			
			ScrollBy(momentumX, momentumY);
			
			if (softY)
			{
				// When the content's lower edge sits above the bound's lower edge, ease toward
				// alignment. Example: bounds yMin -5, content yMin 0 and target y 1 give a goal of
				// y -5, and with smoothing 0.1 y moves to 1 - 6 * 0.1 = 0.4.
				if (targetLocalPosition.y + contentExtents.yMin > boundExtents.yMin)
				{
					target.transform.localPosition -= (target.transform.localPosition 
						- new Vector3(targetLocalPosition.x, boundExtents.yMin - contentExtents.yMin, targetLocalPosition.z))
						* smoothing;
				}
				// This check runs after the lower-edge correction above has already moved the
				// target this frame.
				if (targetLocalPosition.y + contentExtents.yMax < boundExtents.yMax)
				{
					target.transform.localPosition -= (target.transform.localPosition 
						- new Vector3(targetLocalPosition.x, boundExtents.yMax - contentExtents.yMax, targetLocalPosition.z))
						* smoothing;
				}
			}
			
			if (paginateY)
			{
				// Adding half a page before flooring rounds to the nearest page. Example: with
				// height 10, y 14 gives floor(19/10) = 1 and a goal y of 10, while y 16 gives page
				// 2.
				int intendedPage = Mathf.FloorToInt((targetLocalPosition.y + boundExtents.height * 0.5f) / boundExtents.height);
				// Whole pages minus one. Content height 35 in bound height 10 gives 3 - 1 = 2, so
				// pages 0 to 2 can be reached.
				int limit = Mathf.FloorToInt(contentExtents.height / boundExtents.height) - 1;
				
				intendedPage = Mathf.Clamp(intendedPage, 0, limit);
				
				target.transform.localPosition -= (target.transform.localPosition 
				- new Vector3(
					targetLocalPosition.x, 
					boundExtents.height * intendedPage, 
					targetLocalPosition.z)) * smoothing;
			}
			
			if (paginateX)
			{
				// Same rounding as paginateY, along x, with pages at multiples of the bound width.
				int intendedPage = Mathf.FloorToInt((targetLocalPosition.x + boundExtents.width * 0.5f) / boundExtents.width);
				int limit = Mathf.FloorToInt(contentExtents.width / boundExtents.width) - 1;
				
				intendedPage = Mathf.Clamp(intendedPage, 0, limit);
				
				target.transform.localPosition -= (target.transform.localPosition 
				- new Vector3(
					boundExtents.width * intendedPage, 
					targetLocalPosition.y, 
					targetLocalPosition.z)) * smoothing;
			}
			
			if (softX)
			{
				if (targetLocalPosition.x + contentExtents.xMin > boundExtents.xMin)
				{
					target.transform.localPosition -= (target.transform.localPosition 
						- new Vector3(boundExtents.xMin - contentExtents.xMin, targetLocalPosition.y, targetLocalPosition.z))
						* smoothing;
				}
				if (targetLocalPosition.x + contentExtents.xMax < boundExtents.xMax)
				{
					target.transform.localPosition -= (target.transform.localPosition 
						- new Vector3(boundExtents.xMax - contentExtents.xMax, targetLocalPosition.y, targetLocalPosition.z))
						* smoothing;
				}
			}
		}
		
		// Hard clamps snap at once and run even while anchored, so on a non-soft axis a drag
		// cannot push the content past the bounds.
		if (! softX)
		{
			if (targetLocalPosition.x + contentExtents.xMax < boundExtents.xMax)
			{
				target.transform.localPosition = new Vector3(boundExtents.xMax - contentExtents.xMax, 
				                                             targetLocalPosition.y, targetLocalPosition.z);
			}
			// The min check runs second. When the content is narrower than the bounds and both
			// checks fire, its left edge ends aligned to xMin.
			if (targetLocalPosition.x + contentExtents.xMin > boundExtents.xMin)
			{
				target.transform.localPosition = new Vector3(boundExtents.xMin - contentExtents.xMin, 
				                                             targetLocalPosition.y, targetLocalPosition.z);
			}
		}
		
		if (! softY)
		{
			if (targetLocalPosition.y + contentExtents.yMax < boundExtents.yMax)
			{
				target.transform.localPosition = new Vector3(targetLocalPosition.x,
					boundExtents.yMax - contentExtents.yMax, targetLocalPosition.z);
			}
			// Likewise, the yMin snap wins over the yMax snap when both apply.
			if (targetLocalPosition.y + contentExtents.yMin > boundExtents.yMin)
			{
				target.transform.localPosition = new Vector3(targetLocalPosition.x,
					boundExtents.yMin - contentExtents.yMin, targetLocalPosition.z);
			}
		}
	}
	
	/// <summary>
	/// Aligns the content's yMax with the bound's yMax at once, with no easing, and leaves the
	/// other axes as they are.
	/// </summary>
	public void ScrollToTop()
	{
		target.transform.localPosition = new Vector3(targetLocalPosition.x, 
		                                             boundExtents.yMax - contentExtents.yMax, 
		                                             targetLocalPosition.z);
	}

	public void ScrollBy(float x, float y)
	{
		// Moves the target in local units, with a locked axis adding zero. Bounds are applied only
		// in the next LateUpdate.
		target.transform.localPosition += new Vector3(lockX ? 0f : x, lockY ? 0f : y, 0f);
	}

	void OnDrawGizmosSelected()
	{
		if (! debug) return;
		
		// Green outlines the bounds at this object's position, and blue outlines the content at
		// the target's world position.
		Gizmos.color = new Color(0f, 1f, 0f, 1f);
		Gizmos.DrawLine(transform.position + new Vector3(boundExtents.xMin, boundExtents.yMin, 0f), 
		                transform.position + new Vector3(boundExtents.xMax, boundExtents.yMin, 0f));
		Gizmos.DrawLine(transform.position + new Vector3(boundExtents.xMax, boundExtents.yMin, 0f), 
		                transform.position + new Vector3(boundExtents.xMax, boundExtents.yMax, 0f));
		Gizmos.DrawLine(transform.position + new Vector3(boundExtents.xMax, boundExtents.yMax, 0f), 
		                transform.position + new Vector3(boundExtents.xMin, boundExtents.yMax, 0f));
		Gizmos.DrawLine(transform.position + new Vector3(boundExtents.xMin, boundExtents.yMax, 0f), 
		                transform.position + new Vector3(boundExtents.xMin, boundExtents.yMin, 0f));
		
		Gizmos.color = new Color(0f, 0f, 1f, 1f);
		Gizmos.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMin, 0f), 
		                targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMin, 0f));
		Gizmos.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMin, 0f), 
		                targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMax, 0f));
		Gizmos.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMax, 0f), 
		                targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMax, 0f));
		Gizmos.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMax, 0f), 
		                targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMin, 0f));
	}
}
