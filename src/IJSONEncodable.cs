/// <summary>
/// Contract for types that serialize themselves to a JSON string.
/// </summary>
public interface IJSONEncodable
{
	string ConvertToJSON();
}
