using UnityEngine;
using Xunit;

public class OptionsTests : GameTest
{
	[Fact]
	public void SoundTogglesInOptionsAreStored ()
	{
		ZenroRa.DallenexClientAPI.Init (2, 2, "YOUR_ZENRORA_KEY", new BMUserProvider ());
		WindowManager2 windows = WindowManager2.GetInstance ();
		windows.OpenWindow ("MainMenu");
		Tap (Open<MainMenu> (windows).optionsButton);
		OptionsSmallMenu options = Open<OptionsSmallMenu> (windows);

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
