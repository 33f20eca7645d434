/*
 * Tests missions from the tab to the end of a run: skips paid in nuts, progress across runs, set
 * advancement with its prizes, the daily and weekly challenges, and the target rules and week
 * indexes underneath. Run plays one whole run, feeding its metrics into CurrentGame between Play
 * and the crash, and returns to the home screen so that calls to it can follow each other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests : World
{
	/// <summary>
	/// The run must end back on home because Play taps the home screen's play area and then waits
	/// for the HUD.
	/// </summary>
	private static void Run(UiScene scene, params (CurrentGameMetric metric, int value)[] metrics)
	{
		scene.Play();
		foreach (var m in metrics)
		{
			CurrentGame.instance.ChangeMetric(m.metric, m.value);
		}
		scene.EndRunBySkippingSaveMe();
		scene.ToScoreScreen();
		scene.ui.Forward(scene.home);
		Scene.StepUntil(() => scene.ui.currentScreen == scene.home);
	}

	[Fact]
	public void MissionsTabShowsTheSetAndSkipsForNutsOrOffersNutsAndExplainsTheMultiplier()
	{
		Boot();
		// 150 nuts pay for one 100-nut skip and leave 50, too few for the second skip below, which
		// opens the not-enough-nuts popup instead.
		Currency.instance.nuts = 150;
		var scene = new UiScene();
		// The fill runs before the scene starts; the multiplier button goes to -700, below the
		// bars at 400, 150 and -100, so a tap on it reaches it alone.
		MissionsTab tab = scene.Open<MissionsTab>(UI.Id.Missions, t =>
		{
			Tabs.AddMissionBoxes(t);
			t.aboutMultiplierButton.transform.localPosition = new Vector3(0f, -700f, 0f);
		});
		MissionBar[] bars = tab.GetComponentsInChildren<MissionBar>();
		Assert.Equal(Text.Get("set", 1), tab.missionSetText.text);
		Assert.Equal(Text.Get("mission_points_1000"), bars[0].desc1Text.text);
		Assert.Equal("0/3", bars[2].progressText.text);
		Assert.Equal("100", bars[1].skipCostText.text);

		var completed = new List<string>();
		// Each entry is the mission index and whether the mission was skipped.
		Missions.onMissionCompleted += (index, skipped) => completed.Add(index + " " + skipped);
		Scene.Tap(bars[1].skipButton);
		Assert.Equal(new[] { "1 True" }, completed);
		Assert.Equal(50, Currency.instance.nuts);
		Assert.True(bars[1].tick.visible);
		Assert.False(bars[1].skipButton.gameObject.activeSelf);

		// Backing out of the popup completes nothing.
		Scene.Tap(bars[0].skipButton);
		Assert.Equal(Text.Get("not_enough_nuts"), scene.popup.titleText.text);
		Scene.Tap(scene.popup.backButton);
		Assert.Single(completed);

		Scene.Tap(tab.aboutMultiplierButton);
		Assert.Equal(Text.Get("score_multiplier"), scene.popup.titleText.text);
		Assert.False(scene.popup.backButton.gameObject.activeSelf);
	}

	[Fact]
	public void RunsCompleteMissionsAndSeveralGameMissionsCountTheirGames()
	{
		UiScene scene = BootRunScene();
		var shown = new List<NotificationType>();
		Notification.onNotification += shown.Add;

		// 1200 points clear the 1000-point mission 0, while 31 seconds leave mission 1 open but
		// count as one of mission 2's three games.
		Run(scene, (CurrentGameMetric.Points, 1200), (CurrentGameMetric.Seconds, 31));
		Assert.True(Missions.instance.missionSet.missions[0].completed);
		Assert.False(Missions.instance.missionSet.missions[1].completed);
		Assert.Equal(1, PersistentData.missions.progress[2]);
		Scene.StepUntil(() => shown.Count == 1);
		Assert.Equal(Text.Get("mission_points_1000"), scene.notification.missionCompleteText.text);

		// Mission 2 is still open after the 10- and 40-second runs, so the 10-second run was not
		// counted; the second 40-second run makes the third game.
		Run(scene, (CurrentGameMetric.Seconds, 10));
		Run(scene, (CurrentGameMetric.Seconds, 40));
		Assert.False(Missions.instance.missionSet.missions[2].completed);
		Run(scene, (CurrentGameMetric.Seconds, 40));
		Assert.True(Missions.instance.missionSet.missions[2].completed);

		// The last set's points mission needs two games in a row.
		PersistentData.missions.currentSet = 2;
		PersistentData.missions.completed = new bool[3];
		PersistentData.missions.progress = new int[3];
		PersistentData.instance.Save(true);
		Restart();
		scene = new UiScene();
		scene.AddRunScreens();
		scene.Start();
		Run(scene, (CurrentGameMetric.Points, 10000));
		Run(scene, (CurrentGameMetric.Points, 50));
		Run(scene, (CurrentGameMetric.Points, 12000));
		// 50 points break the streak after 10000, so 12000 counts as the first of two in a row and
		// 15000 completes the mission.
		Assert.Equal(1, PersistentData.missions.progress[0]);
		Run(scene, (CurrentGameMetric.Points, 15000));
		Assert.True(Missions.instance.missionSet.missions[0].completed);
	}

	[Fact]
	public void ACompletedSetAdvancesOnNextWithItsPrizeAndTheLastSetPaysABoxAndRepeats()
	{
		UiScene scene = BootRunScene();
		scene.Play();
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Points, 100);
		scene.EndRunBySkippingSaveMe();
		// After a 100-point run, Next on the mission summary goes straight to the score screen and
		// leaves set 1 in place.
		Scene.StepUntil(() => scene.ui.currentScreen == scene.ui.missionSummaryScreen);
		Scene.Tap(scene.summary.nextButton);
		Scene.StepUntil(() => scene.ui.currentScreen == scene.ui.scoreScreen);
		Assert.Equal(1, Missions.instance.GetSetNumber());

		// Each loop enters the HUD directly, forces Playing, completes all three missions by
		// skipping and ends the run.
		for (int set = 0; set < 4; ++set)
		{
			scene.ui.Forward(scene.ui.hudScreen);
			Scene.StepUntil(() => scene.ui.currentScreen == scene.ui.hudScreen);
			GameStateManager.instance.ChangeState(GameState.Playing);
			for (int i = 0; i < 3; ++i)
			{
				Missions.instance.CompleteMission(i, true);
			}
			scene.EndRunBySkippingSaveMe();
			Scene.StepUntil(() => scene.ui.currentScreen == scene.ui.missionSummaryScreen);
			// The first two sets pay a +1 multiplier and the later ones a special box.
			Assert.Equal(Text.Get(set < 2 ? "multiplier_plus1" : "special_fridge"), scene.summary.prizeText.text);
			Scene.Tap(scene.summary.nextButton);
			// The first Next advances to the next set in place, so the test waits for the button
			// to be enabled again on the summary; the second Next goes to the score screen once
			// the box has closed.
			Scene.StepUntil(() => scene.summary.nextButton.isDisabled == false && scene.ui.currentScreen == scene.ui.missionSummaryScreen);
			Assert.Equal(Text.Get("set", set + 2), scene.summary.missionSetText.text);
			Assert.False(Missions.instance.IsMissionSetCompleted());
			if (set >= 2)
			{
				Assert.True(scene.mysteryBox.gameObject.activeSelf);
			}
			Scene.Tap(scene.summary.nextButton);
			Scene.StepUntil(() => scene.ui.currentScreen == scene.ui.scoreScreen && !scene.mysteryBox.gameObject.activeSelf);
		}
		// Two +1 prizes bring the multiplier to 3; after four completed sets currentSet stays at
		// 2, the last set, which repeats while the shown set number keeps rising.
		Assert.Equal(3, Multiplier.instance.GetCurrent());
		Assert.Equal(new[] { 2, 2, 4 }, new[] { PersistentData.missions.currentSet, PersistentData.missions.iteration, PersistentData.missions.numSetsCompleted });
	}

	[Fact]
	public void TheDailyChallengePaysItsPrizeOnceADay()
	{
		UiScene scene = BootRunScene();
		var days = new List<int>();
		DailyChallenge.onCompleted += days.Add;

		// Cogs carry over from one run to the next: 3, then 2 more, pay 250 nuts within the run,
		// and 20 more on the same day do not complete the challenge again.
		Run(scene, (CurrentGameMetric.Cogs, 3));
		Assert.Equal(3, PersistentData.dailyChallenge.cogsCollected);
		scene.Play();
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Cogs, 2);
		Assert.Equal(250, Currency.instance.nuts);
		Assert.Equal(new[] { 0 }, days);
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Cogs, 20);
		Assert.Single(days);
		scene.EndRunBySkippingSaveMe();
		Scene.StepUntil(() => scene.notification.challengeCompleteNuts.visible);
		Assert.Equal("250", scene.notification.challengeCompleteNutsText.text);

		// The next day's prize is a mystery box, opened on the score screen.
		PersistentData.dailyChallenge.lastCompletedDate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
		scene.ToScoreScreen();
		scene.ui.Forward(scene.home);
		Scene.StepUntil(() => scene.ui.currentScreen == scene.home);
		scene.Play();
		// With the last completion moved back a day, 8 cogs complete the challenge again, and this
		// time the event carries 1.
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Cogs, 8);
		Assert.Equal(new[] { 0, 1 }, days);
		scene.EndRunBySkippingSaveMe();
		var prizes = new List<ConfigData_MysteryBox_Prize>();
		MysteryBoxReward.onGiveReward += prizes.Add;
		scene.ToScoreScreen();
		Scene.StepUntil(() => prizes.Count == 1);
	}

	[Fact]
	public void TheWeeklyChallengeCompletesOnItsHelmetsAndGivesASpecialBox()
	{
		UiScene scene = BootRunScene();
		// The target is read from this week's config entry, so the test holds whichever week it
		// runs in.
		int target = Config.weeklyChallenge.weekList[WeeklyChallenge.instance.GetWeekIndex(DateTime.Now)].helmets;
		var weeks = new List<int>();
		WeeklyChallenge.onCompleted += weeks.Add;
		var prizes = new List<ConfigData_MysteryBox_Prize>();
		MysteryBoxReward.onGiveReward += prizes.Add;

		scene.Play();
		// One helmet short completes nothing, and the last helmet completes the challenge mid-run.
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Helmets, target - 1);
		Assert.Empty(weeks);
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Helmets, 1);
		Assert.Single(weeks);
		Assert.Equal(1, PersistentData.weeklyChallenge.numCompleted);
		scene.EndRunBySkippingSaveMe();
		scene.ToScoreScreen();
		Scene.StepUntil(() => prizes.Count == 1);
		Assert.Contains(prizes[0], Config.mysteryBox.specialPrizeList);
	}

	[Fact]
	public void TargetRulesAndWeekIndexes()
	{
		var mission = new MissionSet.Mission();
		mission.Reset(0);
		Assert.False(mission.IsTargetHit(0));
		mission.targetRule = MissionTargetRule.Exact;
		mission.exactValue = 3;
		// Exact hits only its value, Range includes both of its ends, and Threshold hits anything
		// from its value up.
		Assert.Equal(new[] { false, true, false }, new[] { mission.IsTargetHit(2), mission.IsTargetHit(3), mission.IsTargetHit(4) });
		mission.targetRule = MissionTargetRule.Range;
		mission.rangeMinValue = 2;
		mission.rangeMaxValue = 4;
		Assert.Equal(new[] { false, true, true, false }, new[] { mission.IsTargetHit(1), mission.IsTargetHit(2), mission.IsTargetHit(4), mission.IsTargetHit(5) });
		mission.targetRule = MissionTargetRule.Threshold;
		mission.thresholdValue = 10;
		Assert.Equal(new[] { false, true }, new[] { mission.IsTargetHit(9), mission.IsTargetHit(10) });

		Boot();
		var start = new DateTime(2026, 1, 5);
		WeeklyChallenge weekly = WeeklyChallenge.instance;
		// One second before start gives -1, the first seven days give 0, day 7 starts 1, and day
		// 14 is back at 0, so the indexes wrap.
		Assert.Equal(new[] { -1, 0, 0, 1, 0 }, new[] { weekly.GetWeekIndex(start.AddSeconds(-1)), weekly.GetWeekIndex(start),
			weekly.GetWeekIndex(start.AddDays(6.9)), weekly.GetWeekIndex(start.AddDays(7)), weekly.GetWeekIndex(start.AddDays(14)) });
	}
}
