/// <summary>
/// Eye expression identifiers numbered from zero, so default(EyeType) is CLOSED and TBC3 is six.
/// </summary>
public enum EyeType
{
	CLOSED,
	DEFAULT,
	ANGRY_THIN, 
	CONFUSED,
	DEFAULT_DIM,
	BRUISED,
	TBC3,
	TBC4,
	SCRUNCH,
	NORMAL,
	AFRAID,
	SURPRISE,
	LOOK_UP,
	LOOK_RIGHT,
	LOOK_LEFT,
	LOOK_DOWN
}
