/// <summary>
/// A sprite cut in nine so its corners keep their size as it stretches; Rescale lays the slices out
/// again. Here nothing is drawn, so there is nothing to lay out.
/// </summary>
public class GeekSprite9Slice : GeekSprite
{
	public void Rescale()
	{
	}
}
