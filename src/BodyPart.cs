/// <summary>
/// Body part identifiers; RIGHT_HAND2 follows NONE, so its implicit value is nine.
/// </summary>
public enum BodyPart
{
	HEAD, 
	LEFT_HAND,
	RIGHT_HAND,
	LEFT_FOREARM,
	RIGHT_FOREARM,
	SPINE,
	PELVIS,
	NAME_LABEL,
	NONE,
	
	RIGHT_HAND2
}
