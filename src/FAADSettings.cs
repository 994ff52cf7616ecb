/*
 * Serializable key and secret strings for one external service.
 */
using System;

[Serializable]
public class FAADSettings
{
	public string key;
	public string secret;
}
