/*
 * Shows a random tip on a title and a body label, at start and whenever UpdateTip is called again,
 * such as by the multiplayer waiting screen.
 */
using UnityEngine;

public class TipLoader : MonoBehaviour {

	public tk2dTextMesh titleLabel;
	public MultilineText bodyLabel;

	void Start () 
	{
		UpdateTip();
	}

	public void UpdateTip()
	{
		string tip = Tips.GetRandomTip();
		string[] tipSplit = tip.Split('|');
		// Tips are stored as number|text, so 3|Protect yourself with a Shield! shows TIP #3 with
		// an upper-case body.
		titleLabel.text = "TIP #" + tipSplit[0];
		titleLabel.Commit();
		bodyLabel.UpdateText(tipSplit[1].ToUpper());
	}
}
