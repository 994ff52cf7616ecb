/*
 * Window parameters for the customise menu, holding a single isRefresh flag.
 */
using UnityEngine;

public class CustomiseMenuParams : Window2Params
{
	public bool isRefresh;
}
