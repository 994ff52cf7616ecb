using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J18: tracking events sent through Rawplot as the settings allow, and sessions
/// (SessionHandler) renewed after a long pause, from a trained start in the Cave.</summary>
public class AnalyticsTests : GameTest
{
	[Fact]
	public void TrackSendsTheURLFromTheTemplatesAndCountersOnlyWhenTheSettingsEnableIt ()
	{
		StartInCave ();
		List<string> sent = new List<string> ();
		WWW.RegisterServer ("www.rawplot.com", request => { sent.Add (request.url); return new WWW.Response { text = "" }; });
		Rawplot.FindAndTrack ("GameOver");
		Engine.Run (2);
		Assert.Empty (sent);

		RefreshSettings ("\"rawplotEnabled\": false", "\"rawplotEnabled\": true");
		Engine.Run (2);
		PlayerProfile profile = PlayerProfile.GetInstance ();
		for (int i = 0; i < 2; i++) Rawplot.FindAndTrack ("GameOver");
		Engine.Run (2);
		Assert.Equal (2, sent.Count);
		Assert.Equal ("http://www.rawplot.com/raw/plot.txt?ca=1&in=40&us=" + SessionHandler.clientId + "&se=" + SessionHandler.sessionId
			+ "&so=0&px1=&px2=&px3=0&px4=&px5=&px6=0&px7=" + profile.coins.GetAmount () + "&px8=" + profile.gems.GetAmount ()
			+ "&px9=" + profile.energy.GetAmount () + "&px10=1&r=&h=", sent [1]);
	}

	[Fact]
	public void APauseOfOverThreeMinutesStartsANewSessionThatRefreshesTheSettings ()
	{
		StartInCave ();
		int refreshed = 0;
		GameSettings.gameSettingsUpdated += () => refreshed++;
		string session = SessionHandler.sessionId;
		Pause (179);
		Assert.Equal (session, SessionHandler.sessionId);
		Assert.Equal (0, refreshed);

		Pause (181);
		Assert.NotEqual (session, SessionHandler.sessionId);
		Assert.Equal (1, refreshed);
		Assert.Empty (Engine.Exceptions);
	}

	/// <summary>The game is away that long: it runs no frames, but the wall clock the session
	/// is timed by goes on, so the pause began that many seconds ago.</summary>
	static void Pause (double seconds)
	{
		Engine.Broadcast ("OnApplicationPause", true);
		typeof(SessionHandler).GetField ("lastPauseTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, DateTime.Now.AddSeconds (-seconds));
		Engine.Broadcast ("OnApplicationPause", false);
		Engine.Run (3);
	}
}
