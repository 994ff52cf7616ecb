using System;

/// <summary>
/// Application id and secret key for the TapJoy service.
/// </summary>
[Serializable]
public class TapJoySettings
{
	public string applicationId;
	public string secretKey;
}
