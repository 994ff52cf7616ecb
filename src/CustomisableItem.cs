/// <summary>
/// Shop data for customisable things: id, text, ordering weight, costs and expiry; starts locked.
/// </summary>
public class CustomisableItem {

    public int id;
    public string name;
    public string description;
    public int orderWeight;
    public MonkeyType monkey;
    public ItemCost[] costs;
	public int expiration;
	
	[UnityEngine.HideInInspector]
	public bool isLocked = true;
}
