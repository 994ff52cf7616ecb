/*
 * Open parameters for UpdateMenu, carrying the callback run after its downloads finish.
 */
using UnityEngine;

public class UpdateMenuParams : Window2Params  {
	public AlertMenu.ClickAction finishedFunc;
}
