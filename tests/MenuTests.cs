/*
 * Checks the menu scene's camera tour and its sound, rate and play buttons, as well as the Common
 * helpers. The recorded Engine.events, the AudioListener volume and the PlayerPrefs values show
 * what each call did.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void J1_CameraTourFadesTheIconShowsHolesAndQuitsOnEscape() {
		Play.Load("MenuScene");
		MainMenuCamera tour = Play.Get<MainMenuCamera>("Main Camera");
		// Run times add up, so the checks fall at 0.9, 1.1, 1.5, 1.98, 3.08 and 3.88 seconds after
		// Play.Load returns.
		Assert.Equal(0.03f, tour.transform.position.x, 3);
		Engine.Run(0.9f);
		Assert.DoesNotContain(tour.listBuletHole, o => o.activeSelf);
		Engine.Run(0.2f);
		Assert.Single(tour.listBuletHole, o => o.activeSelf);
		Engine.Run(0.4f);
		Assert.All(tour.listBuletHole, o => Assert.True(o.activeSelf));
		Engine.Run(0.48f);
		Assert.Equal(3, tour.transform.position.x, 2);
		Assert.True(tour.iconPress.color.a < 0.55f, "the first fade goes to alpha 0.5");
		Assert.NotEqual(1, tour.iconPress.color.r);
		Engine.Run(1.1f);
		Assert.True(tour.transform.position.x < 0.5f && tour.transform.position.y == 0, "jumps back to the first waypoint");
		Engine.Run(0.8f);
		Assert.True(tour.iconPress.color.a > 0.9f, "the second fade goes to alpha 1");
		Engine.Press("Escape");
		Engine.Frame();
		Assert.True(Application.quitting);
	}

	[Fact]
	public void J2_SoundRateAndPlayButtons() {
		Play.Load("MenuScene");
		UnityEngine.UI.Image sound = Play.Get<UnityEngine.UI.Image>("Sound");
		Play.Click("Sound");
		Assert.Equal(1, PlayerPrefs.GetInt("AudioKey"));
		// AudioKey 1 pairs with the sound_off sprite and volume 0, and AudioKey 0 with sound_on
		// and volume 1.
		Assert.Equal("sound_off", sound.sprite.name);
		Assert.Equal(0, AudioListener.volume);
		Play.Click("Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("AudioKey"));
		Assert.Equal("sound_on", sound.sprite.name);
		Assert.Equal(1, AudioListener.volume);
		Play.Click("Rate");
		// Off Android, the Rate click records no event.
		Assert.False(Play.Said("android: com.unity3d.player.UnityPlayer.currentActivity.OpenRate"));
		Application.platform = RuntimePlatform.Android;
		Play.Click("Rate");
		Assert.True(Play.Said("android: com.unity3d.player.UnityPlayer.currentActivity.OpenRate"));
		Assert.Equal(1, PlayerPrefs.GetInt("RatedKey"));
		Play.Click("Play");
		Assert.Equal("GamePlayScene", Engine.sceneName);
		Assert.NotNull(GameObject.Find("Character"));
	}

	[Fact]
	public void J21_SharedHelpers() {
		Engine.Reset();
		Common.SetHeath(3);
		Common.SetBomb(0);
		Assert.Equal(3, Common.GetHeath());
		Assert.Equal(0, Common.GetBomb());
		PlayerPrefs.SetInt(Common.audioKey, 1);
		Common.ChangeAudioVolume();
		Assert.Equal(0, AudioListener.volume);
		PlayerPrefs.SetInt(Common.audioKey, 0);
		Common.ChangeAudioVolume();
		Assert.Equal(1, AudioListener.volume);
		Common.OpenRambo2();
		// OpenRambo2 off Android records nothing; on Android both calls are recorded in call
		// order.
		Assert.Empty(Engine.events);
		Application.platform = RuntimePlatform.Android;
		Common.OpenRate();
		Common.OpenRambo2();
		Assert.Equal(new[] { "android: com.unity3d.player.UnityPlayer.currentActivity.OpenRate", "android: com.unity3d.player.UnityPlayer.currentActivity.OpenRambo2" }, Engine.events);
		var ellipse = Common.elip(new Vector2(1, 2), 4, 1);
		// With centre (1, 2) the first point's x is -1. If the 0.1 step holds throughout, index 20
		// lands at x = 1, under the centre, where y must be 3, and no point lies below the
		// centre's y of 2.
		Assert.Equal(-1, ellipse[0].x, 3);
		Assert.Equal(0.1f, ellipse[1].x - ellipse[0].x, 3);
		Assert.Equal(3, ellipse[20].y, 3);
		Assert.All(ellipse, p => Assert.True(p.y >= 2));
	}
}
