/*
 * Serializable app ID and signature strings for one external service.
 */
using System;

[Serializable]
public class ChartboostSettings
{
	public string appID;
	public string appSignature;
}
