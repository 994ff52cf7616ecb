/// <summary>
/// Ordered quality tiers that wrap a private integer rating. The four static instances LOW, MED,
/// HIGH and VERY_HIGH hold ratings 5, 10, 15 and 20, and every comparison operator looks only at
/// that rating, so LOW &lt; MED &lt; HIGH &lt; VERY_HIGH.
/// </summary>
public struct CustomQualityLevel {

	private int rating;

	private CustomQualityLevel(int rating) {
		this.rating = rating;
	}

	public static CustomQualityLevel LOW = new CustomQualityLevel(5);
	public static CustomQualityLevel MED = new CustomQualityLevel(10);
	public static CustomQualityLevel HIGH = new CustomQualityLevel(15);
	public static CustomQualityLevel VERY_HIGH = new CustomQualityLevel(20);

	public override bool Equals(object obj) {
		return base.Equals(obj);
	}

	public override int GetHashCode() {
		return base.GetHashCode();
	}

	/// <summary>
	/// Equality compares ratings alone. A default(CustomQualityLevel) has rating 0, so it equals
	/// none of the four tiers and compares below LOW.
	/// </summary>
	public static bool operator ==(CustomQualityLevel a, CustomQualityLevel b) {
		return a.rating == b.rating;
	}

	public static bool operator !=(CustomQualityLevel a, CustomQualityLevel b) {
		return !(a.rating == b.rating);
	}

	public static bool operator >(CustomQualityLevel a, CustomQualityLevel b) {
		return a.rating > b.rating;
	}

	public static bool operator >=(CustomQualityLevel a, CustomQualityLevel b) {
		return a.rating >= b.rating;
	}

	public static bool operator <(CustomQualityLevel a, CustomQualityLevel b) {
		return a.rating < b.rating;
	}

	public static bool operator <=(CustomQualityLevel a, CustomQualityLevel b) {
		return a.rating <= b.rating;
	}
}
