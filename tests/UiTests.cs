/*
 * Checks the menu UI on scenes built by UiScene: screen pushes and tab swaps, the popup's freeze
 * of time and lower input, the idle home hint, and the queue of notification banners. It also
 * checks that once the UI root is unloaded, no static event still holds a handler on one of its
 * destroyed objects. Taps go through Scene.Tap, and animations are awaited with Scene.StepUntil or
 * Engine.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

public class UiTests : World
{
	[Fact]
	public void NavigationPushesScreensSwapsTabsAndGoesBack()
	{
		Boot();
		PersistentData.lifetime.completedTutorial = true;
		var scene = new UiScene();
		UIScreen challenges = scene.AddScreen<UIScreen>(new[] { UI.Id.Daily, UI.Id.Weekly }, typeof(DailyTab), typeof(WeeklyTab));
		NavButton[] nav = scene.AddNavButtons(challenges, UI.Id.Back, UI.Id.Daily, UI.Id.Weekly);
		scene.ui.challengesScreen = challenges;
		// The first home nav button is aimed at the two-tab challenges screen.
		scene.homeNav[0].targetScreen = challenges;
		UIScreen settings = scene.AddScreen<UIScreen>(new[] { UI.Id.Settings }, typeof(UITab));
		scene.AddNavButtons(settings, UI.Id.Back);
		scene.Start();
		Assert.Same(scene.home, scene.ui.currentScreen);

		Scene.Tap(scene.home.navButtonGroup.GetButton(UI.Id.Missions));
		Assert.True(scene.ui.isScreenChangeInProgress);
		// This Forward comes while a change is in progress, and it is ignored: settings stays
		// inactive and challenges becomes current.
		scene.ui.Forward(settings);
		// currentScreen is null while a change runs, so waiting for non-null waits for the change
		// to end.
		Scene.StepUntil(() => scene.ui.currentScreen != null);
		Assert.Same(challenges, scene.ui.currentScreen);
		Assert.False(scene.home.gameObject.activeSelf);
		Assert.False(settings.gameObject.activeSelf);
		Assert.True(nav[1].selected);

		TabGroup tabs = challenges.tabGroup;
		UITab daily = tabs.currentTab;
		Scene.Tap(nav[2]);
		Assert.True(tabs.isTabSwapInProgress);
		// SwapTo during a swap is ignored, so Weekly ends current at x 0 and Daily is left at x
		// 2000.
		tabs.SwapTo(UI.Id.Daily);
		Scene.StepUntil(() => !tabs.isTabSwapInProgress);
		Assert.Equal(UI.Id.Weekly, tabs.currentTab.id);
		Assert.Equal(0f, tabs.currentTab.localPositionX);
		Assert.Equal(2000f, daily.localPositionX);
		Assert.True(nav[2].selected);

		// nav[0] is the Back button, which returns to home.
		Scene.Tap(nav[0]);
		Scene.StepUntil(() => scene.ui.currentScreen != null);
		Assert.Same(scene.home, scene.ui.currentScreen);
		Assert.False(challenges.gameObject.activeSelf);
	}

	[Fact]
	public void PopupFreezesTimeAndLowerInputUntilOkOrBack()
	{
		Boot();
		var scene = new UiScene();
		scene.Start();
		var results = new List<PopupResult>();
		int bigButtonTaps = 0;
		scene.homeTab.bigButton.onTouchEnded += (b, t) => bigButtonTaps++;
		// The big button sits under the OK button, so a tap on OK that leaked through to lower
		// input would count here.
		scene.homeTab.bigButton.transform.localPosition = scene.popup.okButton.transform.localPosition;

		scene.popup.Show(PopupButtonConfig.TwoButtons, results.Add);
		Assert.True(scene.popup.backButton.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(InputLayer.Popup, MyInput.instance.topLayer);
		Scene.Tap(scene.popup.okButton);
		Engine.Step();
		Assert.Equal(new[] { PopupResult.Ok }, results);
		Assert.Equal(0, bigButtonTaps);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(InputLayer.UI, MyInput.instance.topLayer);
		Assert.False(scene.popup.gameObject.activeSelf);

		scene.popup.Show(PopupButtonConfig.OneButton, results.Add);
		// With one button, Back is hidden and OK is centred at x 0.
		Assert.False(scene.popup.backButton.gameObject.activeSelf);
		Assert.Equal(0f, scene.popup.okButton.localPositionX);
		Scene.Tap(scene.popup.okButton);
		Engine.Step();
		scene.popup.Show(PopupButtonConfig.TwoButtons, results.Add);
		Scene.Tap(scene.popup.backButton);
		Engine.Step();
		Assert.Equal(new[] { PopupResult.Ok, PopupResult.Ok, PopupResult.Cancel }, results);
		// After the popups close, the big button takes taps again.
		Scene.Tap(scene.homeTab.bigButton);
		Assert.Equal(1, bigButtonTaps);
	}

	[Fact]
	public void HomeHintShowsAfterSevenIdleSecondsAndHidesOnTheNextTouch()
	{
		Boot();
		PersistentData.lifetime.completedTutorial = true;
		var scene = new UiScene();
		scene.Start();

		// No hint shows at 6.5 idle seconds; by 7.5 it is showing.
		Engine.Run(6.5f);
		Assert.False(scene.hintBar.isActive);
		Engine.Run(1f);
		Assert.True(scene.hintBar.isActive);
		Assert.Equal(Text.Get("hintsbar_boostsandpowerups"), scene.hintBar.text.text);
		// The fourth of four nav buttons: 3.5/4 across a view 2048 tall and 640 by 1136 in shape.
		Assert.Equal(432.7f, scene.hintBar.arrow.localPosition.x, 1);
		// nextHomeScreenHint moves on to 1 after the first hint is shown.
		Assert.Equal(1, PersistentData.misc.nextHomeScreenHint);

		Scene.Tap(scene.hintBar.text);
		Assert.False(scene.hintBar.isActive);
		Assert.False(scene.hintBar.root.activeSelf);
	}

	[Fact]
	public void NotificationsSlideInHoldAndOutOneAtATimeInOrder()
	{
		Boot();
		var scene = new UiScene();
		Notification notification = scene.notification;
		scene.Start();
		var shown = new List<NotificationType>();
		var shownAtX = new List<float>();
		Notification.onNotification += type => { shown.Add(type); shownAtX.Add(notification.root.localPosition.x); };

		notification.AddPendingNotification(NotificationType.MissionComplete, "Done");
		notification.AddPendingNotification(NotificationType.DailyChallengeComplete, "Daily", "250");
		Engine.Step(2);
		Assert.True(notification.missionComplete.gameObject.activeSelf);
		// After two steps the first banner is still sliding in from the left, and onNotification
		// has not fired yet.
		Assert.True(notification.root.localPosition.x < 0f);
		Assert.Empty(shown);

		Scene.StepUntil(() => shown.Count == 1);
		// onNotification fires once the banner rests at x 0.
		Assert.Equal(0f, shownAtX[0]);
		Assert.Equal("Done", notification.missionCompleteText.text);
		// 1.4 seconds later the first banner still holds at x 0.
		Engine.Run(1.4f);
		Assert.Equal(0f, notification.root.localPosition.x);
		Scene.StepUntil(() => shown.Count == 2);
		Assert.Equal(new[] { NotificationType.MissionComplete, NotificationType.DailyChallengeComplete }, shown);
		Assert.False(notification.missionComplete.gameObject.activeSelf);
		// The daily challenge banner shows its nuts reward, 250.
		Assert.True(notification.challengeCompleteNuts.visible);
		Assert.Equal("250", notification.challengeCompleteNutsText.text);

		// A hint without a mission hides the mission bar, and the banners go on.
		notification.AddPendingNotification(NotificationType.MissionHint, "Hint");
		notification.AddPendingNotification(NotificationType.MissionComplete, "Next");
		Scene.StepUntil(() => shown.Count == 3);
		Assert.False(notification.missionBar.gameObject.activeSelf);
		Scene.StepUntil(() => shown.Count == 4);
	}

	[Fact]
	public void UnloadingTheUISceneLeavesNoHandlerOfItsObjectsOnStaticEvents()
	{
		Boot();
		var scene = new UiScene();
		scene.AddRunScreens();
		scene.AddTab<BoostsTab>(UI.Id.Boosts, Tabs.FillBoosts);
		scene.AddTab<StatsTab>(UI.Id.Stats, Tabs.FillStats);
		scene.AddTab<BankTab>(UI.Id.Bank, Tabs.FillBank);
		scene.AddTab<GarageTab>(UI.Id.Garage, Tabs.FillGarage);
		Scene.Add<ScoreNutsMultiplier>(scene.root);
		scene.Start();
		// The destroyed root takes effect at the next step.
		UnityEngine.Object.Destroy(scene.root);
		Engine.Step();

		var kept = new List<string>();
		// Scans every static field in the game and plugin assemblies for delegates. Open generic
		// types are skipped because their static fields cannot be read.
		foreach (Type type in typeof(Main).Assembly.GetTypes().Concat(typeof(FacebookManager).Assembly.GetTypes()))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Delegate handlers = type.ContainsGenericParameters ? null : field.GetValue(null) as Delegate;
				foreach (Delegate handler in handlers == null ? new Delegate[0] : handlers.GetInvocationList())
				{
					// A destroyed UnityEngine.Object compares equal to null even while a delegate
					// still holds it, which is how leftover handlers are found.
					if (handler.Target is UnityEngine.Object o && o == null)
					{
						kept.Add(type.Name + "." + field.Name + ": " + handler.Method.DeclaringType.Name);
					}
				}
			}
		}
		Assert.Empty(kept);
	}
}
