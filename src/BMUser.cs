
/// <summary>
/// Loads JSON into the base user and, when logged in, into the PlayerProfile singleton, which alone
/// supplies this user's JSON.
/// </summary>
public class BMUser : ZenroRa.User {

	public override void PopulateFromJSON(JSONWrapper json)
	{
		base.PopulateFromJSON( json );
		
		if( ZenroRa.DallenexClientAPI.instance.isLoggedIn )
		{
			PlayerProfile.GetInstance().PopulateFromJSON( json );
		}
	}

	public override string ConvertToJSON()
	{
		return PlayerProfile.GetInstance().ConvertToJSON();
	}
}
