/*
 * Drives the gameplay scene's canvas through the Play and Engine helpers. The tests cover the
 * following camera, the HUD counters, the pause and game-over menus and the rate panel. They
 * assert on Time.timeScale, the scene name, PlayerPrefs keys, which layers are active and the
 * events that Play.Said finds.
 */
using UnityEngine;
using Xunit;

public class CanvasTests {
	/// <summary>
	/// A property rather than a field, so every read calls Play.Get again instead of keeping the
	/// canvas found before a Replay or Home click.
	/// </summary>
	static CanvasScript Canvas { get { return Play.Get<CanvasScript>("Canvas"); } }

	// Health runs out with the next death: J7's game over.
	static void LoseLastLife() {
		Common.SetHeath(0);
		Play.Hero.Die();
		Engine.Run(0.7f);
	}

	[Fact]
	public void J3_CameraFollowsTheHeroNeverBackAndDestroysWhatTouchesIt() {
		Play.Load("GamePlayScene");
		Assert.Equal(10, Common.GetHeath());
		Assert.Equal(10, Common.GetBomb());
		HeroScript hero = Play.Game();
		Transform camera = GameObject.Find("Main Camera").transform;
		Assert.Equal(0, camera.position.x);
		Play.Hold("Horizontal", 1, 4);
		// Rounded to one decimal, the camera sits 1.5 ahead of the hero after four seconds of
		// walking right.
		Assert.Equal(hero.transform.position.x + 1.5f, camera.position.x, 1);
		float furthest = camera.position.x;
		Play.Hold("Horizontal", -1, 1);
		Assert.True(camera.position.x >= furthest, "never scrolls back left");
		Play.Hold("Horizontal", 1, 3);
		// The stub's Find skips inactive and destroyed objects, so Null passes for a Cloud in
		// either state, while Bush must still be active.
		Assert.Null(GameObject.Find("Cloud"));
		Assert.NotNull(GameObject.Find("Bush"));
	}

	[Fact]
	public void J4_HudAndPause() {
		Play.Game();
		Assert.Equal("x 10", Play.Get<UnityEngine.UI.Text>("HealthText").text);
		Assert.Equal("x 10", Play.Get<UnityEngine.UI.Text>("BombText").text);
		Play.Press("Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Canvas.pauseLayer.activeSelf);
		Assert.False(Canvas.control.activeSelf);
		Play.Click("Continue");
		Assert.True(Canvas.control.activeSelf);
		// The Escape key, pressed through Engine rather than Play.Press, opens the same pause
		// layer once a frame has run.
		Engine.Press("Escape");
		Engine.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.True(Canvas.pauseLayer.activeSelf);
	}

	[Fact]
	public void J5_PauseMenu() {
		Play.Game();
		Play.Press("Pause");
		Play.Click("Sound");
		Assert.Equal(1, PlayerPrefs.GetInt("AudioKey"));
		Assert.Equal(0, AudioListener.volume);
		Play.Click("Continue");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Canvas.pauseLayer.activeSelf);
		Play.Press("Pause");
		Play.Click("Home");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("MenuScene", Engine.sceneName);
	}

	[Fact]
	public void J6_GameOverMenu() {
		Play.Game();
		LoseLastLife();
		Play.Click("Replay");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("GamePlayScene", Engine.sceneName);
		Assert.False(Canvas.gameOverLayer.activeSelf);
		LoseLastLife();
		Play.Click("Home");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("MenuScene", Engine.sceneName);
	}

	[Fact]
	public void J7_EverySecondGameOverShowsTheRatePanelUntilRated() {
		Play.Game();
		Application.platform = RuntimePlatform.Android;
		LoseLastLife();
		Assert.Equal(0, Time.timeScale);
		Assert.True(Canvas.gameOverLayer.activeSelf);
		Assert.False(Canvas.rateLayer.activeSelf);
		Play.Click("Replay");
		Engine.Run(1.5f);
		LoseLastLife();
		Assert.Equal(2, PlayerPrefs.GetInt("GameOverCount"));
		Assert.True(Canvas.rateLayer.activeSelf);
		Play.Click("Yes");
		Assert.True(Play.Said("android: com.unity3d.player.UnityPlayer.currentActivity.OpenRate"));
		Assert.Equal(1, PlayerPrefs.GetInt("RatedKey"));
		// Assert.False uses the stub's implicit bool, so the layer must be destroyed, not merely
		// hidden.
		Assert.False(Canvas.rateLayer);
	}
}
