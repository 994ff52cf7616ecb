// Stand-in for the MiniJSON plug-in: decodes JSON text to Hashtable (objects), ArrayList (arrays),
// double (numbers), string, bool and null, and encodes such values back; System.Text.Json does the
// parsing and the writing.
using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
	static bool lastDecode;
	static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	/// <summary>Null for text that is not JSON; lastDecodeSuccessful then answers false.</summary>
	public static object jsonDecode(string json)
	{
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				object value = Convert(doc.RootElement);
				lastDecode = true;
				return value;
			}
		} catch (System.Exception) {
			lastDecode = false;
			return null;
		}
	}

	public static bool lastDecodeSuccessful()
	{
		return lastDecode;
	}

	/// <summary>Writes dictionaries as objects, lists as arrays, strings escaped, numbers in invariant form.</summary>
	public static string jsonEncode(object json)
	{
		return JsonSerializer.Serialize(json, plain);
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
			return list;
		case JsonValueKind.String: return e.GetString();
		case JsonValueKind.Number: return e.GetDouble();
		case JsonValueKind.True: return true;
		case JsonValueKind.False: return false;
		default: return null;
		}
	}
}
