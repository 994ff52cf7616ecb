/// <summary>
/// Names a sprite: the collection that holds it and its name there.
/// </summary>
public class GeekSpriteReference
{
	public string collection;
	public string sprite;

	public GeekSpriteReference(string collection, string sprite)
	{
		this.collection = collection;
		this.sprite = sprite;
	}
}
