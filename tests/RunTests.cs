/*
 * Tests runs through the run scene, from home to the score screen. It covers the tutorial, the
 * HUD's timed buttons, pause and resume, the shield, Save Me costs and timer, the mate score
 * panel, end-of-run payouts, the stig message and refused state changes. Start boots the scene and
 * records every later game state transition, in order, in _transitions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunTests : World
{
	private UiScene _scene;
	private readonly List<GameStateTransition> _transitions = new List<GameStateTransition>();

	private void Start(bool completedTutorial = true)
	{
		_scene = BootRunScene(completedTutorial);
		GameStateManager.onGameStateTransition += _transitions.Add;
	}

	[Fact]
	public void TheFirstTapStartsTheTutorialAndAfterItThePlainRunWithNavBarAndHints()
	{
		// Before the tutorial is done the home nav bar is hidden, and Play taps the tutorial's
		// play area.
		Start(false);
		Assert.False(_scene.homeNav[0].gameObject.activeInHierarchy);

		_scene.Play();
		Assert.True(Tutorial.instance.isActive);
		Assert.True(TutorialUI.instance.gameObject.activeSelf);
		Assert.Equal(GameState.Playing, GameStateManager.state);
		// The tutorial ends just after 10 seconds and sets completedTutorial, so the next Play
		// uses the other play area and starts a plain run.
		Engine.Run(10.1f);
		Assert.True(PersistentData.lifetime.completedTutorial);
		Assert.False(Tutorial.instance.isActive);
		Assert.False(TutorialUI.instance.gameObject.activeSelf);

		_scene.EndRunBySkippingSaveMe();
		_scene.ToScoreScreen();
		_scene.ui.Forward(_scene.home);
		Scene.StepUntil(() => _scene.ui.currentScreen == _scene.home);
		// Back on home after the tutorial the nav bar shows, and 7.5 idle seconds bring up the
		// hint bar.
		Assert.True(_scene.homeNav[0].gameObject.activeInHierarchy);
		Engine.Run(7.5f);
		Assert.True(_scene.hintBar.isActive);
		_scene.Play();
		Assert.False(Tutorial.instance.isActive);
		Assert.Equal(GameState.Playing, GameStateManager.state);
	}

	[Fact]
	public void TheHudSlidesItsButtonsOffersPlus5PausesAndResumesAndTheShieldTakesACrash()
	{
		Start();
		// With one of each boost, the shield button shows at once with count 1, and the +5 button
		// appears only after about a second.
		BoostsManager.instance.IncreaseCount(BoostType.MultiplierPlus5, 1);
		BoostsManager.instance.IncreaseCount(BoostType.IndestructableCar, 1);
		_scene.Play();
		HudTab hud = _scene.hud;
		Assert.True(hud.shieldButton.gameObject.activeSelf);
		Assert.Equal("1", hud.shieldText.text);
		Assert.False(hud.multiplierPlus5Button.gameObject.activeSelf);

		Engine.Run(1.05f);
		Assert.True(hud.multiplierPlus5Button.gameObject.activeSelf);
		Assert.True(hud.buttonSet1.IsPlaying("HudButtonSetSlideOn"));
		// Using +5 spends it and raises the multiplier to 6.
		Scene.Tap(hud.multiplierPlus5Button);
		Assert.False(hud.multiplierPlus5Button.gameObject.activeSelf);
		Assert.Equal(0, BoostsManager.instance.GetCount(BoostType.MultiplierPlus5));
		Assert.Equal(6, Multiplier.instance.GetCurrent());
		Assert.True(CurrentGame.instance.plus5);
		// Three seconds later the first button set slides off, and one second after that the
		// second set slides on.
		Engine.Run(3f);
		Assert.True(hud.buttonSet1.IsPlaying("HudButtonSetSlideOff"));
		Engine.Run(1f);
		Assert.True(hud.buttonSet2.IsPlaying("HudButtonSetSlideOn"));

		Scene.Tap(hud.pauseButton);
		Scene.StepUntil(() => _scene.ui.currentScreen == _scene.pauseScreen);
		Assert.Equal(GameState.Paused, GameStateManager.state);
		// Resume counts down from 3 before play goes on: 1.1 seconds in it shows 2, and the
		// countdown hides once Playing returns.
		Scene.Tap(_scene.pauseScreen.resumeButton);
		Scene.StepUntil(() => hud.resumingRoot.activeSelf);
		Assert.Equal("3", hud.resumingTimeText.text);
		Engine.Run(1.1f);
		Assert.Equal("2", hud.resumingTimeText.text);
		Scene.StepUntil(() => GameStateManager.state == GameState.Playing);
		Assert.False(hud.resumingRoot.activeSelf);

		var events = new List<PlayerCarEvent>();
		PlayerCar.onEvent += events.Add;
		// The shield takes the first crash: the car reports HitDeath but play goes on, the shield
		// is spent and counted, and the second crash reaches Save Me.
		Scene.Tap(hud.shieldButton);
		Assert.True(Shield.instance.isActive);
		Assert.False(hud.shieldButton.gameObject.activeSelf);
		Assert.Equal(0, BoostsManager.instance.GetCount(BoostType.IndestructableCar));
		PlayerCar.instance.Crash();
		Assert.Equal(new[] { PlayerCarEvent.HitDeath }, events);
		Assert.Equal(GameState.Playing, GameStateManager.state);
		Assert.False(Shield.instance.isActive);
		Assert.Equal(1, CurrentGame.instance.shieldCount);
		PlayerCar.instance.Crash();
		Assert.Equal(GameState.SaveMe, GameStateManager.state);
	}

	[Fact]
	public void ACrashOffersSaveMeWhichRevivesForSpannersAndASkipOrTheTimerEndsTheRun()
	{
		Start();
		Currency.instance.spanners = 5;
		_scene.Play();
		HudTab hud = _scene.hud;

		// The first Save Me costs 1 of the 5 spanners, and reviving passes through SaveMe and
		// Resurrecting back to Playing.
		PlayerCar.instance.Crash();
		Scene.StepUntil(() => hud.saveMeRoot.activeSelf);
		Assert.Equal("1", hud.saveMeCostText.text);
		Assert.Equal(Text.Get("you_have_x", 5), hud.youHaveText.text);
		Scene.Tap(hud.saveMeButton);
		Assert.Equal(4, Currency.instance.spanners);
		Assert.Equal(new[] { GameStateTransition.Idle_To_Playing, GameStateTransition.Playing_To_SaveMe, GameStateTransition.SaveMe_To_Resurrecting,
			GameStateTransition.Resurrecting_To_Playing }, _transitions);

		// A second crash in the same run costs 2; skipping ends the run and charges nothing.
		PlayerCar.instance.Crash();
		Scene.StepUntil(() => hud.saveMeRoot.activeSelf);
		Assert.Equal("2", hud.saveMeCostText.text);
		Scene.Tap(hud.skipSaveMeTouchBoxesRoot.GetComponentInChildren<TouchBox>());
		Assert.Equal(GameState.Ended, GameStateManager.state);
		Assert.Equal(4, Currency.instance.spanners);

		_scene.ToScoreScreen();
		Scene.Tap(_scene.ui.scoreScreen.tapToStartButton);
		Scene.StepUntil(() => _scene.ui.currentScreen == _scene.ui.hudScreen);
		// A new run starts again at cost 1; left alone, Save Me runs out between 2.4 and 2.6
		// seconds and ends the run.
		PlayerCar.instance.Crash();
		Scene.StepUntil(() => hud.saveMeRoot.activeSelf);
		Assert.Equal("1", hud.saveMeCostText.text);
		Engine.Run(2.4f);
		Assert.Equal(GameState.SaveMe, GameStateManager.state);
		Engine.Run(0.2f);
		Assert.Equal(GameState.Ended, GameStateManager.state);

		// Past the list the last cost repeats while unlimited; when limited, none is offered then.
		_scene.ToScoreScreen();
		Scene.Tap(_scene.ui.scoreScreen.tapToStartButton);
		Scene.StepUntil(() => _scene.ui.currentScreen == _scene.ui.hudScreen);
		var costs = new List<int>();
		for (int i = 0; i < 5; ++i)
		{
			PlayerCar.instance.Crash();
			costs.Add(SaveMe.instance.cost);
			// The activation handler is called directly in place of the button tap, so each crash
			// in the loop offers the next cost.
			HudTab.onSaveMeActivated();
		}
		Assert.Equal(new[] { 1, 2, 4, 4, 4 }, costs);
		Config.saveMe.unlimited = false;
		// With unlimited off and the cost list used up, the crash ends the run without offering
		// Save Me.
		PlayerCar.instance.Crash();
		Assert.Equal(GameState.Ended, GameStateManager.state);
	}

	[Fact]
	public void TheMateScorePanelShowsTheNextScoreAboveAndMovesOnWhenPassed()
	{
		Start();
		// The local score is the player's own and is passed over; the panel shows the next other
		// score above the run's points, 500.
		FacebookScoreRetriever.onScoresUpdated(new List<FacebookScoreRetriever.Score>
		{
			new FacebookScoreRetriever.Score { playerId = "me", intValue = 9999, local = true },
			new FacebookScoreRetriever.Score { playerId = "b", intValue = 2000 },
			new FacebookScoreRetriever.Score { playerId = "a", intValue = 500 },
		});
		_scene.Play();
		HudTab hud = _scene.hud;
		Engine.Run(0.5f);
		Assert.Equal("500", hud.mateScoreText.text);
		Assert.Equal(0f, hud.mateScoreRoot.localPosition.x);

		// 100 + 500 = 600 passes 500, so the panel slides out (x > 0) and comes back at x 0
		// showing 2000.
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Points, 100);
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Points, 500);
		Engine.Run(0.1f);
		Assert.True(hud.mateScoreRoot.localPosition.x > 0f);
		Engine.Run(0.5f);
		Assert.Equal("2000", hud.mateScoreText.text);
		Assert.Equal(0f, hud.mateScoreRoot.localPosition.x);
	}

	[Fact]
	public void TheEndOfARunShowsTheSummaryThenTheScoreWithItsBestAndPaysOut()
	{
		Start();
		// The stored best of 1000 is beaten by this 1500-point run, so the score screen shows a
		// new best and confetti.
		PersistentData.lifetime.maxScore = 1000;
		_scene.Play();
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Points, 1500);
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Nuts, 40);
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Spanners, 2);
		// 3.05 seconds of play are recorded as a maxSeconds of 3, and the nuts and spanners
		// collected are in Currency by the time the summary shows.
		Engine.Run(3.05f);
		_scene.EndRunBySkippingSaveMe();
		Assert.Equal(GameState.Ended, GameStateManager.state);

		Scene.StepUntil(() => _scene.ui.currentScreen == _scene.ui.missionSummaryScreen);
		Assert.Equal(new[] { 1, 1500, 3, 40, 40 }, new[] { PersistentData.lifetime.games, PersistentData.lifetime.maxScore,
			PersistentData.lifetime.maxSeconds, PersistentData.lifetime.maxNuts, PersistentData.lifetime.totalNuts });
		Assert.Equal(new[] { 40, 2 }, new[] { Currency.instance.nuts, Currency.instance.spanners });
		Scene.Tap(_scene.summary.nextButton);
		Scene.StepUntil(() => _scene.ui.currentScreen == _scene.ui.scoreScreen);
		Assert.True(_scene.score.newBestText.visible);
		Assert.True(_scene.score.confetti.gameObject.activeSelf);
		// The score screen leaves the game Idle; tap to start begins a new run with points back at
		// 0.
		Assert.Equal(GameState.Idle, GameStateManager.state);

		Scene.Tap(_scene.ui.scoreScreen.tapToStartButton);
		Scene.StepUntil(() => _scene.ui.currentScreen == _scene.ui.hudScreen);
		Assert.Equal(GameState.Playing, GameStateManager.state);
		Assert.Equal(0, CurrentGame.instance.points);
	}

	[Fact]
	public void TheStigMessageShowsOnEnteringAStigChunkOnceARun()
	{
		Start();
		_scene.Play();
		Chunk stig = Scene.Add<Chunk>(ChunkManager.instance.gameObject);
		stig.type = ChunkType.StigEasy;
		HudTab hud = _scene.hud;

		// The message shows on the first stig chunk and hides after about 2 seconds; entering
		// again in the same run shows nothing.
		ChunkManager.instance.EnterChunk(stig);
		Assert.True(hud.message.visible);
		Assert.Equal(Text.Get("avoid_the_stig"), hud.message.text);
		Engine.Run(2.1f);
		Assert.False(hud.message.visible);
		ChunkManager.instance.EnterChunk(stig);
		Assert.False(hud.message.visible);
	}

	[Fact]
	public void RefusedStatePairsChangeNothingAndACrashInTheTutorialRestartsIt()
	{
		Start(false);
		// From Idle, Paused and Ended are refused: the state stays Idle and no transition is
		// raised.
		GameStateManager.instance.ChangeState(GameState.Paused);
		GameStateManager.instance.ChangeState(GameState.Ended);
		Assert.Equal(GameState.Idle, GameStateManager.state);
		Assert.Empty(_transitions);

		_scene.Play();
		Engine.Run(6.05f);
		// A crash 6 seconds into the tutorial restarts it instead of offering Save Me; the
		// tutorial then runs its full length again, so it is still active 6 seconds later and done
		// 4.1 seconds after that.
		PlayerCar.instance.Crash();
		Assert.Equal(new[] { GameStateTransition.Idle_To_Playing, GameStateTransition.Playing_To_RestartingTutorial, GameStateTransition.RestartingTutorial_To_Playing }, _transitions);
		Engine.Run(6f);
		Assert.True(Tutorial.instance.isActive);
		Engine.Run(4.1f);
		Assert.False(Tutorial.instance.isActive);
	}
}
