/*
 * Checks when ads are cached and shown. Each test boots the game, sometimes rewriting the ad
 * settings in the shipped config text, and builds a UI through Start. It then moves between
 * screens with GoTo and reads what the Chartboost, Fuseboxx and Vungle stubs recorded. An ad shows
 * only after the test raises the lifetime game count to three, and the last test drives a run to
 * check that caching stops while it lasts.
 */
using UnityEngine;
using Xunit;

public class AdsTests : World
{
	private UiScene _scene;
	private UIScreen _other;
	/// <summary>
	/// The pitstop screen is kept so routes can enter and leave it; leaving it counts as a pitstop
	/// exit.
	/// </summary>
	private PitstopScreen _pitstop;

	/// <summary>
	/// The UI with another screen, the score screen and the pitstop, run one frame past Main's
	/// start so Ads has taken its slots from the config.
	/// </summary>
	private void Start()
	{
		_scene = new UiScene();
		// A neutral screen with no ad of its own, so a route can step away and then return to
		// count a new visit to home or score.
		_other = _scene.AddScreen<UIScreen>(new[] { UI.Id.Settings }, typeof(UITab));
		_scene.ui.scoreScreen = _scene.AddScreen<ScoreScreen>(new[] { UI.Id.Score }, typeof(UITab));
		_scene.AddNavButtons(_scene.ui.scoreScreen, UI.Id.Pitstop);
		_pitstop = _scene.AddScreen<PitstopScreen>(new[] { UI.Id.Boosts }, typeof(UITab));
		Scene.Add<CurrencyButton>(_pitstop.gameObject);
		_scene.ui.pitstopScreen = _pitstop;
		_scene.Start();
	}

	/// <summary>
	/// Forwards to the screen and waits until the UI reports it as current. Two more frames then
	/// give per-frame code that reacts to the change a chance to run before the test asserts.
	/// </summary>
	private void GoTo(UIScreen screen)
	{
		_scene.ui.Forward(screen);
		Scene.StepUntil(() => _scene.ui.currentScreen == screen);
		Engine.Step(2);
	}

	[Fact]
	public void NoAdBeforeTheEmbargoOrWithAdsRemovedThenTheCachedHomeAdMutesAndBlocksInputUntilClosed()
	{
		Boot();
		Start();
		// Start makes exactly one cache request, for the Interstitial location.
		Assert.Equal(new[] { "Interstitial" }, ChartboostAndroid.cacheRequests);
		ChartboostAndroid.CacheSucceeds("Interstitial");

		// With fewer than three games played, a cached ad still stays unshown on home.
		GoTo(_other);
		GoTo(_scene.home);
		Assert.Empty(ChartboostAndroid.shown);

		PersistentData.lifetime.games = 3;
		GoTo(_other);
		GoTo(_scene.home);
		Assert.Single(ChartboostAndroid.shown);
		// While the interstitial is open, input is disabled and music is muted; closing it
		// restores both.
		Assert.True(MyInput.instance.inputDisabled);
		Assert.True(MusicController.instance.source.mute);
		ChartboostAndroid.FinishInterstitial("close");
		Assert.False(MyInput.instance.inputDisabled);
		Assert.False(MusicController.instance.source.mute);

		// With ads turned off, a freshly cached ad is not shown, so the count stays at one.
		PersistentData.misc.adsEnabled = false;
		ChartboostAndroid.CacheSucceeds("Interstitial");
		GoTo(_other);
		GoTo(_scene.home);
		Assert.Single(ChartboostAndroid.shown);
	}

	[Fact]
	public void FirstResultsResultsAndPitstopExitAdsFollowTheirFrequencies()
	{
		Boot(config => config.Replace("adOnFirstResults=\"None\"", "adOnFirstResults=\"Chartboost\""));
		PersistentData.lifetime.games = 3;
		Start();
		GoTo(_other);
		// The first results screen, then every second one, and every third exit from the pitstop.
		UIScreen score = _scene.ui.scoreScreen;
		// Score visits 1, 2 and 3 show, show and skip, giving 1 then 2. Pitstop exits happen on
		// the steps to _other at indices 6, 8 and 10, and only the third one adds an ad, giving 3.
		UIScreen[] route = { score, _other, score, _other, score, _pitstop, _other, _pitstop, _other, _pitstop, _other };
		int[] expected = { 1, 1, 2, 2, 2, 2, 2, 2, 2, 2, 3 };
		for (int i = 0; i < route.Length; ++i)
		{
			// An ad is cached before every step, so only the frequency rules decide whether one
			// shows.
			ChartboostAndroid.CacheSucceeds("Interstitial");
			GoTo(route[i]);
			Assert.Equal(expected[i], ChartboostAndroid.shown.Count);
		}
	}

	[Fact]
	public void FuseboxxAndVungleAdsShowWhenReadyAndGiveBackInputAndMusicWhenTheyClose()
	{
		// Home ads come from Fuseboxx, and results ads come from Vungle on every visit instead of
		// every second one.
		Boot(config => config.Replace("adOnHome=\"Chartboost\"", "adOnHome=\"Fuseboxx\"").Replace("adOnResults=\"Chartboost\" adOnResultsFreq=\"2\"", "adOnResults=\"Vungle\" adOnResultsFreq=\"1\""));
		PersistentData.lifetime.games = 3;
		Start();
		Assert.Equal(1, FuseboxxAndroid.requests);

		// A successful answer shows the ad at once, because the player is on home with three games
		// played.
		FuseboxxAndroid.AnswerRequest(true, "ok");
		Assert.Equal(1, FuseboxxAndroid.shows);
		Assert.True(MusicController.instance.source.mute);
		Assert.True(MyInput.instance.inputDisabled);
		FuseboxxAndroid.CloseAd();
		Assert.False(MusicController.instance.source.mute);
		Assert.False(MyInput.instance.inputDisabled);
		// The shown ad is used up: the next caching pass asks for another.
		Engine.Run(10f);
		Assert.Equal(2, FuseboxxAndroid.requests);

		GoTo(_other);
		GoTo(_scene.ui.scoreScreen);
		// No Vungle video is available yet, so the results visit shows nothing.
		Assert.Empty(VungleAndroid.shown);
		VungleAndroid.videoAvailable = true;
		GoTo(_other);
		GoTo(_scene.ui.scoreScreen);
		Assert.Equal(new[] { false }, VungleAndroid.shown);
		Assert.True(MusicController.instance.source.mute);
		// Ending the ad raises onAdEndEvent, and that gives the music back.
		VungleAndroid.EndAd(100);
		Assert.False(MusicController.instance.source.mute);
	}

	[Fact]
	public void AVungleHomeAdWaitsForTheEmbargoThenShowsOncePerVisit()
	{
		Boot(config => config.Replace("adOnHome=\"Chartboost\"", "adOnHome=\"Vungle\""));
		Start();
		VungleAndroid.videoAvailable = true;
		Engine.Step(2);
		// The video is available, but the game count is still under three, so nothing shows.
		Assert.Empty(VungleAndroid.shown);

		PersistentData.lifetime.games = 3;
		GoTo(_other);
		GoTo(_scene.home);
		Assert.Single(VungleAndroid.shown);
		VungleAndroid.EndAd(100);
		VungleAndroid.videoAvailable = true;
		Engine.Step(2);
		// Staying on home with a new video does not show a second ad; a new visit would be needed.
		Assert.Single(VungleAndroid.shown);
	}

	[Fact]
	public void AFailedCacheAsksAgainAndCachingPausesDuringARun()
	{
		UiScene scene = BootRunScene();
		Engine.Step(2);
		Assert.Single(ChartboostAndroid.cacheRequests);
		Engine.Run(10.1f);
		// After 10.1 s a pending request is still unanswered, so no new one is made.
		Assert.Single(ChartboostAndroid.cacheRequests);
		ChartboostAndroid.CacheFails("Interstitial");
		Engine.Run(10f);
		// A failure is followed within 10 s by a second request.
		Assert.Equal(2, ChartboostAndroid.cacheRequests.Count);
		ChartboostAndroid.CacheFails("Interstitial");

		scene.Play();
		Engine.Run(25f);
		// During the 25 s run, the failed cache is not asked for again; the third request comes
		// only after the run ends.
		Assert.Equal(2, ChartboostAndroid.cacheRequests.Count);
		scene.EndRunBySkippingSaveMe();
		Engine.Run(10f);
		Assert.Equal(3, ChartboostAndroid.cacheRequests.Count);
	}
}
