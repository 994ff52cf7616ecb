/*
 * Drives the options menus from the Cave and checks the stored sound setting, the back key's
 * behaviour and the help page. Logged sends Console output to a StringWriter while an action runs,
 * so the tests can check what the game logged, such as Application.Quit or showWebView.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OptionsTests : GameTest
{
	/// <summary>What the game logs while the action runs.</summary>
	static string Logged (Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		action ();
		// The old writer is put back so later tests log to the console again.
		Console.SetOut (console);
		return log.ToString ();
	}

	[Fact]
	public void SoundTogglesInOptionsAreStored ()
	{
		Tap (StartInCave ().optionsButton);
		OptionsSmallMenu options = Open<OptionsSmallMenu> (WindowManager2.GetInstance ());

		Tap (options.soundOffButton);
		Engine.Step ();
		Assert.False (GlobalSoundManager.GetInstance ().isSoundOn);
		Assert.Equal (0, PlayerPrefs.GetInt ("isSoundOn", 1));
		// Turning sound off also mutes the whole AudioListener, not only the manager's flag.
		Assert.Equal (0f, AudioListener.volume);

		Tap (options.soundOnButton);
		Engine.Step ();
		Assert.True (GlobalSoundManager.GetInstance ().isSoundOn);
		Assert.Equal (1, PlayerPrefs.GetInt ("isSoundOn", 0));
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void HeldBackKeyGoesBackOnceToTheMainMenu ()
	{
		Tap (StartInCave ().optionsButton);
		Open<OptionsSmallMenu> (WindowManager2.GetInstance ());
		// Escape is held for three seconds of frames. It must go back from options to MainMenu
		// once, and not go on to log Application.Quit.
		Input.Hold (KeyCode.Escape, true);
		string log = Logged (() => Engine.RunSeconds (3));
		Input.Hold (KeyCode.Escape, false);
		Assert.IsType<MainMenu> (WindowManager2.GetInstance ().currentWindow);
		Assert.DoesNotContain ("Application.Quit", log);
	}

	[Fact]
	public void HelpInTheFullOptionsMenuOpensTheHelpPage ()
	{
		StartInCave ();
		WindowManager2.GetInstance ().OpenWindow ("OptionsMenu");
		OptionsMenu options = Open<OptionsMenu> (WindowManager2.GetInstance ());
		// The help link is only logged as a showWebView call, so the test reads the log instead of
		// any opened page.
		Assert.Contains ("showWebView( Battle Monkeys Help, " + GameSettings.instance.definition.helpURL, Logged (() => Tap (options.helpButton)));
	}
}
