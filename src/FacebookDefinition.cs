
/// <summary>
/// Holds the text and link used for Facebook wall posts and requests, read from JSON keys that
/// share the field names. GetFacebookDefinition builds one from the game settings'
/// facebookDefinition entry, starting from a fresh instance so the field initializers are the
/// starting values.
/// </summary>
[System.Serializable]
public class FacebookDefinition : IJSONEntity
{
	public string postToWallText = "Check out this AWESOME game!";
	public string link = "http://www.freegames.example";
	public string name = "Dallenex";
	public string description = "This is sooo cool";
	public string caption = "Dallenex - Free games";
	public string requestText = "Check this out";
	
	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("postToWallText", ref this.postToWallText);
		json.Get("link", ref this.link);
		json.Get("name", ref this.name);
		json.Get("description", ref this.description);
		json.Get("caption", ref this.caption);
		json.Get("requestText", ref this.requestText);
	}
}

public static class FacebookDefinitionDefinitionTrackingExtension
{
	public static FacebookDefinition GetFacebookDefinition(this GameSettingsDefinition settings)
	{
		FacebookDefinition data = new FacebookDefinition();
		settings.data.Get<FacebookDefinition>("facebookDefinition", ref data);
		return data;
	}
}
