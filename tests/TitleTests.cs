/*
 * Tests for the title screen, driven through the Game harness. Each test starts the game with a
 * chosen language and platform, runs scripted clicks, taps, waits and key presses, and then checks
 * objects, text, button locks and the log text that Start and Run return. The tests cover the
 * localized title, the eight-page help, the saved sound setting, the fade into the main scene and
 * the Android quit dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests {
	[Theory]
	[InlineData(SystemLanguage.English, "Game Start", 14)]
	[InlineData(SystemLanguage.Japanese, "ゲームスタート", 12)]
	public void TheTitleAndLabelsFollowTheLanguage(SystemLanguage language, string label, int size) {
		Game.Start(language: language);
		// Only the title renderer for the active language is enabled; the other one stays
		// disabled.
		Assert.Equal(language == SystemLanguage.English, Game.Get<Renderer>("title-eng").enabled);
		Assert.Equal(language == SystemLanguage.Japanese, Game.Get<Renderer>("title-jp").enabled);
		Assert.Equal(label, Game.Text("GameStart/Text"));
		Assert.Equal(size, Game.Get<Text>("GameStart/Text").fontSize);
	}

	[Fact]
	public void HowToPlayPagesThroughEightPagesAndOpensAgain() {
		Game.Start();
		Game.Run("click HowToPlay");
		Assert.Null(Game.Find("NendAd"));
		// While help is open, all four title buttons are locked, so further clicks cannot stack
		// up.
		Assert.True(Game.Locked("GameStart") && Game.Locked("Sound") && Game.Locked("FreeGame") && Game.Locked("HowToPlay"));
		Assert.NotNull(Game.Find("help-1-en(Clone)"));
		// Seven taps move from page 1 to page 8. Each tap destroys the previous page clone, which
		// is why help-7 is gone.
		for (int i = 0; i < 7; i++) Game.Run("tap");
		Assert.Null(Game.Find("help-7-en(Clone)"));
		Assert.NotNull(Game.Find("help-8-en(Clone)"));
		// A tap on the last page closes help and unlocks every button.
		Game.Run("tap");
		Assert.Null(Game.Find("help-8-en(Clone)"));
		Assert.False(Game.Locked("GameStart") || Game.Locked("Sound") || Game.Locked("FreeGame") || Game.Locked("HowToPlay"));

		// Reopening help starts again at page 1 and locks the buttons again.
		Game.Run("click HowToPlay");
		Assert.NotNull(Game.Find("help-1-en(Clone)"));
		Assert.True(Game.Locked("GameStart"));
	}

	[Fact]
	public void HowToPlayShowsTheJapanesePages() {
		Game.Start(language: SystemLanguage.Japanese);
		Game.Run("click HowToPlay", "tap");
		Assert.NotNull(Game.Find("help-2-jp(Clone)"));
	}

	[Fact]
	public void TheSoundChoiceIsSavedAndSurvivesARestart() {
		Game.Start();
		Assert.Equal("Sound:ON", Game.Text("sounddisp"));
		Game.Run("click Sound");
		Assert.Equal("Sound:OFF", Game.Text("sounddisp"));

		// Restart keeps the stored choice, so this OFF must come from saved data and not from the
		// default.
		Game.Restart();
		Assert.Equal("Sound:OFF", Game.Text("sounddisp"));
		// The volume is applied after the 2.1-second transition: 0 while sound is OFF, and 1 after
		// switching it back ON.
		Game.Run("click GameStart", "wait 2.1");
		Assert.Equal(0, AudioListener.volume);
		Game.Run("click Title", "wait 2.1", "click Sound", "click GameStart", "wait 2.1");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void FreeGamesShowsGameFeatThroughTheAndroidBridge() {
		string start = Game.Start();
		// The activation call is logged at startup; the show call is logged only when FreeGame is
		// clicked.
		Assert.Contains("Android: jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin.activateGF(com.unity3d.player.UnityPlayer.currentActivity, False, True, True)", start);
		Assert.Contains("Android: jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController.show(com.unity3d.player.UnityPlayer.currentActivity)", Game.Run("click FreeGame"));
	}

	[Fact]
	public void GameStartFadesThenActivatesThePreloadedMainScene() {
		Game.Start();
		// The fade ends between 1.9 and 2.1 seconds. At 1.9 the title object still exists; 0.2
		// seconds later the main scene is active with 10,000 money.
		Game.Run("click GameStart", "wait 1.9");
		Assert.NotNull(Game.Find("GameStart"));
		Game.Run("wait 0.2");
		Assert.Null(Game.Find("GameStart"));
		Assert.NotNull(Game.Get<MainProgram>("GameManager"));
		Assert.Equal("Money : 10,000", Game.Text("Money"));
	}

	[Fact]
	public void StartButtonFadesThenLoadsMain() {
		Game.Start();
		// StartButton is called on the component attached to Sound, so the transition does not
		// depend on which button holds the component.
		Game.Find("Sound").GetComponent<ButtonPush>().StartButton();
		Game.Run("wait 2.1");
		Assert.Null(Game.Find("GameStart"));
		Assert.Equal("Money : 10,000", Game.Text("Money"));
	}

	[Theory]
	[InlineData(SystemLanguage.English, "Quit Game?")]
	[InlineData(SystemLanguage.Japanese, "終了しますか？")]
	public void EscapeOnAndroidAsksBeforeQuitting(SystemLanguage language, string question) {
		Game.Start(language: language, platform: RuntimePlatform.Android);
		Assert.Contains("Dialog: " + question + " [Yes] [No] [Close]", Game.Run("key Escape"));
		// Host.Run returns true after No and false after Yes, and the title screen remains after
		// No.
		Assert.True(Host.Run("no"));
		Assert.NotNull(Game.Find("GameStart"));
		Game.Run("key Escape");
		Assert.False(Host.Run("yes"));
	}

	[Fact]
	public void EscapeElsewhereOpensNoDialog() {
		Game.Start();
		Assert.DoesNotContain("Dialog", Game.Run("key Escape"));
	}

	[Fact]
	public void SamplePushLoadsTheMissingTestSceneAsAnEmptyScene() {
		Game.Start();
		new GameObject("Sample").AddComponent<SamplePush>().Button1();
		// Scene 'test' is not in the build, so an empty scene replaces the title and no objects
		// remain.
		Assert.Contains("Scene 'test' is not in the build: an empty scene is loaded.", Game.Run("wait 2.1"));
		Assert.Empty(Engine.Objects);
	}
}
