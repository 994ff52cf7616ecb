/// <summary>
/// Easing curves: t runs from 0 to 1 and so does the result.
/// </summary>
public static class Easing
{
	public static class Quartic
	{
		/// <summary>
		/// Fast at first, slowing to a stop: 1 - (1 - t)^4, so 0.5 gives 0.9375.
		/// </summary>
		public static float easeOut(float t)
		{
			t = 1f - t;
			return 1f - t * t * t * t;
		}
	}
}
