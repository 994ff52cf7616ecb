/*
 * Serializable holder for one external service's app ID string.
 */
using System;

[Serializable]
public class FacebookSettings
{
	public string appID;
}
