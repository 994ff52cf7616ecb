/// <summary>
/// Integer x/y pair; zero builds a new instance on every read.
/// </summary>
public class Move
{
	public int x;
	public int y;
	
	public Move (int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public static Move zero {
		get {
			return new Move (0, 0);
		}
	}
}
