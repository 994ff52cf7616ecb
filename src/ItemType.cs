/// <summary>
/// Four item slots, HEAD through FEET, implicitly valued zero to three.
/// </summary>
public enum ItemType{
	HEAD,
	TORSO,
	LEGS,
	FEET,
}
