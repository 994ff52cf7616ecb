using UnityEngine;
using Xunit;

public class OptionsTests : GameTest
{
	[Fact]
	public void SoundTogglesInOptionsAreStored ()
	{
		Tap (StartInCave ().optionsButton);
		OptionsSmallMenu options = Open<OptionsSmallMenu> (WindowManager2.GetInstance ());

		Tap (options.soundOffButton);
		Engine.Step ();
		Assert.False (GlobalSoundManager.GetInstance ().isSoundOn);
		Assert.Equal (0, PlayerPrefs.GetInt ("isSoundOn", 1));
		Assert.Equal (0f, AudioListener.volume);

		Tap (options.soundOnButton);
		Engine.Step ();
		Assert.True (GlobalSoundManager.GetInstance ().isSoundOn);
		Assert.Equal (1, PlayerPrefs.GetInt ("isSoundOn", 0));
		Assert.Empty (Engine.Exceptions);
	}
}
