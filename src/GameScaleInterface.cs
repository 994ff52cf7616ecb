/*
 * Extends ScaleInterface with four extra anchor alignments, CUSTOM_4 to CUSTOM_7, each placed at a
 * fixed fraction of the screen size. PositionAnchor positions an anchor and remembers it.
 * AddInterfaceGameObject then parents objects to the remembered anchor. UpdateHolders repeats the
 * placement, and the optional uniform scaling, when the size changes.
 */
using UnityEngine;

public class GameScaleInterface : ScaleInterface
{
	/// <summary>
	/// Each stays null until PositionAnchor has run for its alignment; the UpdateHolders null
	/// checks skip any that were never set.
	/// </summary>
	Transform custom4, custom5, custom6, custom7;

	public override void AddInterfaceGameObject(Transform targTransform, ScaleAlignment scaleAlignment)
	{
		base.AddInterfaceGameObject(targTransform, scaleAlignment);

		switch(scaleAlignment)
		{
			case ScaleAlignment.CUSTOM_4:
				ParentToAnchor(targTransform, scaleAlignment, custom4);
				break;
			case ScaleAlignment.CUSTOM_5:
				ParentToAnchor(targTransform, scaleAlignment, custom5);
				break;
			case ScaleAlignment.CUSTOM_6:
				ParentToAnchor(targTransform, scaleAlignment, custom6);
				break;
			case ScaleAlignment.CUSTOM_7:
				ParentToAnchor(targTransform, scaleAlignment, custom7);
				break;
		}
	}

	protected override void PositionAnchor(Transform anchor, ScaleAlignment scaleAlignment)
	{
		base.PositionAnchor(anchor, scaleAlignment);

		switch(scaleAlignment)
		{
			case ScaleAlignment.CUSTOM_4:
				// With 1200 x 800 dimensions, CUSTOM_4 lands at (80, -20) and CUSTOM_5 at (80,
				// -53.3); the y values are negative, downward from the anchor origin.
				anchor.localPosition = new Vector3(dimensions.width / 15.0f, -dimensions.height / 40.0f);
				custom4 = anchor;
				break;
			case ScaleAlignment.CUSTOM_5:
				anchor.localPosition = new Vector3(dimensions.width / 15.0f, -dimensions.height / 15.0f);
				custom5 = anchor;
				break;
			case ScaleAlignment.CUSTOM_6:
				anchor.localPosition = new Vector3(dimensions.width / 40.0f, -dimensions.height / 15.0f);
				custom6 = anchor;
				break;
			case ScaleAlignment.CUSTOM_7:
				anchor.localPosition = new Vector3(dimensions.width / 40.0f, -dimensions.height / 40.0f);
				custom7 = anchor;
				break;
		}
	}

	protected override void UpdateHolders(int w, int h, float scaleF, float wFactor, float hFactor)
	{
		base.UpdateHolders(w, h, scaleF, wFactor, hFactor);

		// These fractions must match the ones in PositionAnchor, or an anchor would jump to a
		// different spot on the first resize.
		if(custom4 != null)
		{
			custom4.localPosition = new Vector3(w / 15.0f, -h / 40.0f);
		}
		if(custom5 != null)
		{
			custom5.localPosition = new Vector3(w / 15.0f, -h / 15.0f);
		}
		if(custom6 != null)
		{
			custom6.localPosition = new Vector3(w / 40.0f, -h / 15.0f);
		}
		if(custom7 != null)
		{
			custom7.localPosition = new Vector3(w / 40.0f, -h / 40.0f);
		}

		// scaleF is applied equally on all three axes of every custom anchor that has been set.
		if(scaleChildren)
		{
			Vector3 scaleV3 = Vector3.one * scaleF;
			if(custom4 != null)
			{
				custom4.localScale = scaleV3;
			}
			if(custom5 != null)
			{
				custom5.localScale = scaleV3;
			}
			if(custom6 != null)
			{
				custom6.localScale = scaleV3;
			}
			if(custom7 != null)
			{
				custom7.localScale = scaleV3;
			}
		}
	}
}
