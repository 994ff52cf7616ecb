using UnityEngine;
using ZenroRa;

/// <summary>
/// A list of rows about the user's social-network friends, rebuilt by the subclass each time the
/// social-network data changes. Rows are made from labelPrefab, which carries an InputElement.
/// </summary>
public class GamenetOverlayFacebookListView : BaseGamenetView
{
	public GameObject labelPrefab;
	public Transform list;
	public tk2dTextMesh loader;
	
	/// <summary>
	/// Logged in to the social network with the account linked to it.
	/// </summary>
	public bool facebookReady
	{
		get { return FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID); }
	}
	
	public string loaderText
	{
		get { return loader.text; }
		set
		{
			loader.text = value;
			loader.Commit();
		}
	}
	
	protected virtual void OnEnable()
	{
		FacebookWrapper.OnUserDataUpdated += HandleFacebookUpdated;
		FacebookWrapper.OnFacebookFriendsUpdated += HandleFacebookUpdated;
	}
	
	protected virtual void OnDisable()
	{
		FacebookWrapper.OnUserDataUpdated -= HandleFacebookUpdated;
		FacebookWrapper.OnFacebookFriendsUpdated -= HandleFacebookUpdated;
	}
	
	public override void Opened()
	{
		base.Opened();
		HandleFacebookUpdated();
	}
	
	protected virtual void HandleFacebookUpdated()
	{
	}
	
	protected void ClearList()
	{
		foreach (Transform row in list)
		{
			Destroy(row.gameObject);
		}
	}
	
	/// <summary>
	/// Adds a row that pops in; its taps go to HandleinputAction.
	/// </summary>
	protected GameObject CreateAndAnimate()
	{
		GameObject row = (GameObject)Instantiate(labelPrefab);
		row.transform.parent = list;
		row.GetComponent<InputElement>().inputAction += HandleinputAction;
		iTween.PunchScale(row, Vector3.one * 0.2f, 0.4f);
		return row;
	}
	
	protected virtual void HandleinputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
	}
}
