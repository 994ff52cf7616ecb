/*
 * Serializable token and secret strings for one external service.
 */
using System;

[Serializable]
public class PlayhavenSettings
{
	public string token;
	public string secret;
}
