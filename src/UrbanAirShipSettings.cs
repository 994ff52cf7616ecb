/*
 * Serializable app key and app secret strings for one service.
 */
using System;
[Serializable]
public class UrbanAirShipSettings
{
	public string appKey;
	public string appSecret;
}
