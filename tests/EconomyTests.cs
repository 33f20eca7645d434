/*
 * Boots the game against the shipped config and checks the economy from end to end. It covers
 * config parsing, saving and reloading across Restart, the garage, boosts, stats, settings and
 * pause tabs, promo codes, the pitstop badge, currency clamping and mystery box draws. Most tests
 * open one tab with UiScene.Open and a filler from Tabs, drive it with Scene.Tap, Scene.Drag and
 * Scene.StepUntil, and read the results back from game singletons. The EtceteraAndroid stub
 * records web view links and answers text prompts. Tests that call Restart set values before it
 * and check them after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EconomyTests : World
{
	[Fact]
	public void TheShippedConfigParsesIntoEverySection()
	{
		Boot();

		Assert.Equal(new[] { 3, 10 }, Config.promotions.nutDoublerGames);
		Assert.Equal("welcome", Config.promoCodes.promoCodeList[0].code);
		Assert.Equal(PlayerCarDriverId.Gold, Config.promoCodes.promoCodeList[0].driverId);
		Assert.Equal(3, Config.missions.missionSetList.Count);
		Assert.Equal("MultiplierPlus5", Config.mysteryBox.prizeList[3].name);
		Assert.Equal(new[] { 1, 2, 4 }, Config.saveMe.costs);
		Assert.Equal(DailyChallengePrize.MysteryBox, Config.dailyChallenge.dayList[1].prize);
		Assert.Equal(20, Config.weeklyChallenge.weekList[0].helmets);
		Assert.Equal(12, Config.garage.items.Count);
		Assert.Equal(PlayerCarId.Roadster, Config.garage.items[1].carId);
		Assert.Equal(GarageItemType.Driver, Config.garage.items[5].type);
		Assert.Equal("Hoover", Config.powerups.powerupList[2].name);
		Assert.Equal(8, Config.shop.iapItems.Count);
		Assert.Equal(new[] { "RemoveAds", "NutDoubler" }, Config.shop.nonConsumableIapItems.ConvertAll(i => i.id));
		// Assert.Same requires that the item's category be the same object held in the category
		// list, not an equal copy.
		Assert.Same(Config.shop.categoryList[1], Config.shop.iapItems[2].category);
		Assert.Equal(Ads.AdType.Chartboost, Config.misc.adOnHome);
	}

	[Fact]
	public void ANewPlayersDataIsWrittenAndReadBackAfterARestart()
	{
		Boot();
		Assert.True(PersistentData.misc.adsEnabled);
		Assert.Equal(DateTime.Now.Year, PersistentData.lifetime.yearFirstPlayed);
		Assert.Equal(DateTime.Now.Day, PersistentData.lifetime.dayFirstPlayed);
		Assert.Equal((int)PlayerCarId.Hatchback, PersistentData.garage.selectedCar);
		Assert.Equal((int)PlayerCarDriverId.Classic, PersistentData.garage.selectedDriver);
		Assert.True(Garage.instance.IsCarOwned(PlayerCarId.Hatchback));
		Assert.True(Garage.instance.IsDriverOwned(PlayerCarDriverId.Classic));
		Currency.instance.nuts = 123;
		BoostsManager.instance.IncreaseCount(BoostType.MultiplierPlus5, 2);
		// The data is saved explicitly and one frame passes before Restart; the checks after it
		// read the reloaded state.
		PersistentData.instance.Save();
		Engine.Step();

		Restart();
		Assert.Equal(123, Currency.instance.nuts);
		Assert.Equal(2, BoostsManager.instance.GetCount(BoostType.MultiplierPlus5));
		Assert.Equal(DateTime.Now.Month, PersistentData.lifetime.monthFirstPlayed);
		// The owned drivers come back as a list holding only the default driver.
		Assert.Equal(new List<int> { (int)PlayerCarDriverId.Classic }, PersistentData.garage.ownedDrivers);
	}

	[Fact]
	public void GarageTabPreviewsBuysSelectsSwitchesModeAndShowsAnUnlockedPromoHelmet()
	{
		Boot();
		Currency.instance.nuts = 10000;
		var scene = new UiScene();
		GarageTab garage = scene.Open<GarageTab>(UI.Id.Garage, Tabs.FillGarage);
		Transform chassis = PlayerCar.instance.carGfx.chassis;
		Button roadster = Tabs.ListButton(garage.scrollingCarButtonsRoot, "Roadster");

		// Tapping an unowned car previews it: its mesh replaces the current one under the same
		// chassis, and its price is shown.
		Scene.Tap(roadster);
		Assert.Equal("Roadster", PlayerCar.instance.carGfx.carMesh.name);
		Assert.Same(chassis, PlayerCar.instance.carGfx.carMesh.transform.parent);
		Assert.Equal("2000", garage.costText.text);
		Scene.Tap(garage.mainButton);
		Assert.True(Garage.instance.IsCarOwned(PlayerCarId.Roadster));
		Assert.Equal((int)PlayerCarId.Roadster, PersistentData.garage.selectedCar);
		// Buying the Roadster takes 10000 − 2000 = 8000 nuts, selects the car, records the
		// purchase event and writes the selection into save.xml.
		Assert.Equal(8000, Currency.instance.nuts);
		Assert.Equal(new[] { "Roadster", "2000" }, new[] { Event("CAR_PURCHASED")["Id"], Event("CAR_PURCHASED")["Nuts"] });
		Assert.Equal(2, Multiplier.instance.GetCurrent());
		Assert.Contains("<selectedCar>" + (int)PlayerCarId.Roadster + "</selectedCar>", File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.xml")));
		// Once the car is owned and selected, the main button is hidden.
		Assert.False(garage.mainButton.gameObject.activeSelf);

		// A drag that ends nearest the fourth car previews it.
		Scene.StepUntil(() => garage.scrollingCamera.transform.localPosition.y == 256f);
		Scene.Drag(new Vector2(320f, 500f), new Vector2(320f, 210f), 5);
		Assert.Equal("Van", PlayerCar.instance.carGfx.carMesh.name);
		Scene.StepUntil(() => garage.scrollingCamera.transform.localPosition.y == 768f);
		Scene.Tap(Tabs.ListButton(garage.scrollingCarButtonsRoot, "Hatchback"));
		Scene.Tap(garage.mainButton);
		Assert.Equal((int)PlayerCarId.Hatchback, PersistentData.garage.selectedCar);
		// Selecting the already owned Hatchback costs nothing, so the balance stays at 8000.
		Assert.Equal(8000, Currency.instance.nuts);

		Scene.Tap(garage.driverModeButton);
		Scene.StepUntil(() => garage.carModeButton.gameObject.activeSelf);
		// In driver mode the driver list slides to x 0 and the car list moves off to x −500.
		Assert.Equal(0f, garage.scrollingDriverButtonsRoot.localPosition.x);
		Assert.Equal(-500f, garage.scrollingCarButtonsRoot.localPosition.x);
		// The scroller's limit is 5 × 256, the position of a sixth entry when entries start at
		// zero.
		Assert.Equal(5 * 256f, garage.GetComponentsInChildren<CameraScroller>(true)[0].max);
		Scene.Tap(Tabs.ListButton(garage.scrollingDriverButtonsRoot, "Racer"));
		Assert.Equal("Racer", PlayerCar.instance.carGfx.driverMesh.name);

		Button gold = Tabs.ListButton(garage.scrollingDriverButtonsRoot, "Gold");
		// While Gold is unowned it sits at y −2000, away from the list; owning it moves it to 6 ×
		// 256 = 1536.
		Assert.Equal(-2000f, gold.transform.localPosition.y);
		Garage.instance.SetDriverOwned(PlayerCarDriverId.Gold);
		Assert.Equal(new Vector3(0f, 6 * 256f, 0f), gold.transform.localPosition);

		// The coming-soon helmet and car are two meshes: a helmet swap leaves the coming-soon car.
		Scene.Tap(Array.Find(garage.scrollingDriverButtonsRoot.GetComponentsInChildren<Button>(), b => b.name.EndsWith("(Clone)")));
		Assert.Equal("ComingSoon", PlayerCar.instance.carGfx.driverMesh.name);
		Scene.Tap(garage.carModeButton);
		Scene.StepUntil(() => garage.driverModeButton.gameObject.activeSelf);
		Scene.Tap(Array.Find(garage.scrollingCarButtonsRoot.GetComponentsInChildren<Button>(), b => b.name.EndsWith("(Clone)")));
		GameObject comingSoonCar = PlayerCar.instance.carGfx.carMesh;
		Assert.Equal("ComingSoon", comingSoonCar.name);
		Scene.Tap(garage.driverModeButton);
		Scene.StepUntil(() => garage.carModeButton.gameObject.activeSelf);
		Scene.Tap(Tabs.ListButton(garage.scrollingDriverButtonsRoot, "Racer"));
		Assert.Equal("Racer", PlayerCar.instance.carGfx.driverMesh.name);
		// The helmet swap keeps the same coming-soon car object, still active and still parented
		// to the chassis.
		Assert.Same(comingSoonCar, PlayerCar.instance.carGfx.carMesh);
		Assert.True(comingSoonCar.activeSelf);
		Assert.Same(chassis, comingSoonCar.transform.parent);
	}

	[Fact]
	public void BoostsTabBuysABoostUpgradesAPowerupToItsLastLevelAndOpensAMysteryBox()
	{
		Boot();
		Currency.instance.nuts = 5000;
		var scene = new UiScene();
		BoostsTab boosts = scene.Open<BoostsTab>(UI.Id.Boosts, Tabs.FillBoosts);
		MysteryBoxReward box = scene.mysteryBox;
		var bought = new List<BoostType>();
		BoostsTab.onBuySingleUseItem += (type, currency, cost) => bought.Add(type);
		var prizes = new List<ConfigData_MysteryBox_Prize>();
		MysteryBoxReward.onGiveReward += prizes.Add;

		Tabs.Buy(boosts, "IndestructableCar");
		Assert.Equal(1, BoostsManager.instance.GetCount(BoostType.IndestructableCar));
		// The shield costs 500, so 5000 falls to 4500, and the purchase event reports its type.
		Assert.Equal(4500, Currency.instance.nuts);
		Assert.Equal(new[] { BoostType.IndestructableCar }, bought);

		// Tabs.Buy buys the first level and the tap buys the second. Together they cost 4500 −
		// 2500 = 2000, and the powerup ends at its last level.
		BoostsTabItem megaNut = Tabs.Buy(boosts, "MegaNut");
		Assert.Equal(1, PowerupManager.instance.GetLevel(PowerupType.MegaNut));
		Scene.Tap(megaNut.buyButton);
		Assert.Equal(2, PowerupManager.instance.GetLevel(PowerupType.MegaNut));
		Assert.Equal(2500, Currency.instance.nuts);
		Assert.Null(PowerupManager.instance.GetNextLevel(PowerupType.MegaNut));
		// With no next level left, the buy button is hidden.
		Assert.False(megaNut.buyButton.gameObject.activeSelf);

		// The mystery box costs 2500 − 1500 = 1000 and opens at once, so its count shows 0 while
		// the reward window is up.
		BoostsTabItem mysteryBox = Tabs.Buy(boosts, "MysteryBox");
		Assert.True(box.gameObject.activeSelf);
		Assert.Equal("0", mysteryBox.countText.text);
		Scene.StepUntil(() => !box.gameObject.activeSelf);
		Assert.Single(prizes);
		Assert.Equal(0, BoostsManager.instance.GetCount(BoostType.MysteryBox));
		// After the window closes there is exactly one prize, and the balance is 1500 plus the
		// prize's quantity only if the prize was nuts.
		Assert.Equal(1500 + (prizes[0].type == MysteryBoxPrizeType.Nuts ? prizes[0].quantity : 0), Currency.instance.nuts);
	}

	[Fact]
	public void StatsTabShowsLifetimeFiguresTheMultiplierAndOwnedCounts()
	{
		Boot();
		PersistentData.lifetime.maxScore = 12345;
		PersistentData.lifetime.games = 1042;
		var scene = new UiScene();
		StatsTab stats = scene.Open<StatsTab>(UI.Id.Stats, Tabs.FillStats);

		// Figures use group separators, as 12345 becomes "12,345". The last two are
		// owned-out-of-total counts, and a new player starts at one of each.
		Assert.Equal(new[] { "12,345", "0", "1,042", "0", "0", "0", "1/6", "1/4" }, Array.ConvertAll(stats.rhs, t => t.text));
		Assert.Equal("x1", stats.numerator.text);
		Assert.Equal("/6", stats.denominator.text);
		Assert.Equal(Text.Get("me"), stats.playerName.text);
	}

	[Fact]
	public void SettingsAndPauseTogglesSurviveARestartAndLinksOpenInTheWebView()
	{
		Boot();
		var scene = new UiScene();
		SettingsTab settings = scene.Open<SettingsTab>(UI.Id.Settings, Tabs.FillSettings);
		Assert.True(settings.musicButton.state);
		// Both toggles are tapped once: music goes off and mutes the music source, and sfx goes
		// off too.
		Scene.Tap(settings.musicButton);
		Scene.Tap(settings.sfxButton);
		Assert.False(Settings.instance.musicOn);
		Assert.True(MusicController.instance.source.mute);
		Scene.Tap(settings.privacyPolicyButton);
		Scene.Tap(settings.supportButton);
		Scene.Tap(settings.creditsButton);
		// The three link buttons open the configured URLs in the web view, in tap order.
		Assert.Equal(new[] { Config.misc.privacyPolicyUrl, Config.misc.supportUrl, Config.misc.creditsUrl }, EtceteraAndroid.webViewUrls);
		Assert.False(settings.gameCircleButton.transform.parent.gameObject.activeSelf);
		Engine.Step();

		Restart();
		// After the restart, sfx is still off, and the pause tab shows both toggles off.
		Assert.False(Settings.instance.sfxOn);
		scene = new UiScene();
		PauseTab pause = scene.Open<PauseTab>(UI.Id.Pause, tab => tab.sfxButton.transform.localPosition = new Vector3(0f, 300f, 0f));
		Assert.False(pause.musicButton.state);
		Assert.False(pause.sfxButton.state);
		Scene.Tap(pause.musicButton);
		Assert.True(Settings.instance.musicOn);
		Assert.False(MusicController.instance.source.mute);
	}

	[Fact]
	public void APromoCodeGrantsItsRewardsOnceAndAnUnknownOrUsedCodeGivesTheErrorPopup()
	{
		Boot();
		var scene = new UiScene();
		SettingsTab settings = scene.Open<SettingsTab>(UI.Id.Settings, Tabs.FillSettings);
		var accepted = new List<string>();
		PromoCodes.onCodeAccepted += accepted.Add;

		Scene.Tap(settings.promoCodeButton);
		// The prompt puts the text-entry layer on top of input until it is answered.
		Assert.Equal(InputLayer.TextEntry, MyInput.instance.topLayer);
		// " Welcome " matches the code "welcome", so surrounding spaces and letter case do not
		// stop a match here.
		EtceteraAndroid.AnswerPrompt(" Welcome ");
		// The welcome code grants 500 nuts, 5 spanners, one shield, one MultiplierPlus5 and the
		// Gold driver.
		Assert.Equal(new[] { 500, 5, 1, 1 }, new[] { Currency.instance.nuts, Currency.instance.spanners,
			BoostsManager.instance.GetCount(BoostType.IndestructableCar), BoostsManager.instance.GetCount(BoostType.MultiplierPlus5) });
		Assert.True(Garage.instance.IsDriverOwned(PlayerCarDriverId.Gold));
		Assert.Equal("Welcome gifts added!", scene.popup.mainText.text);
		Assert.Equal(new[] { "welcome" }, accepted);
		Scene.Tap(scene.popup.okButton);

		// "WELCOME" is the used code in another case and "nope" is unknown; both give the invalid
		// popup and grant nothing more.
		foreach (string code in new[] { "WELCOME", "nope" })
		{
			Scene.Tap(settings.promoCodeButton);
			EtceteraAndroid.AnswerPrompt(code);
			Assert.Equal(Text.Get("promo_code_invalid"), scene.popup.mainText.text);
			Scene.Tap(scene.popup.okButton);
		}
		Assert.Equal(500, Currency.instance.nuts);
		Assert.Single(accepted);
		// After the popups close, input is back on the UI layer.
		Assert.Equal(InputLayer.UI, MyInput.instance.topLayer);
	}

	[Fact]
	public void ThePitstopBadgeCountsTheBoostsThePlayerCanAfford()
	{
		Boot();
		PersistentData.lifetime.completedTutorial = true;
		Currency.instance.nuts = 600;
		var scene = new UiScene();
		ScoreScreen score = scene.AddScreen<ScoreScreen>(new[] { UI.Id.Score }, typeof(UITab));
		NavButtonAlert scoreAlert = scene.AddNavButtons(score, UI.Id.Pitstop)[0].alert;
		scene.Start();

		// 600 nuts cover the shield (500) and the next levels of three powerups (500, 600, 400).
		NavButtonAlert homeAlert = scene.homeNav[3].alert;
		Assert.True(homeAlert.gameObject.activeSelf);
		Assert.Equal("4", homeAlert.label.text);
		Currency.instance.nuts = 450;
		scene.ui.Forward(score);
		Scene.StepUntil(() => scene.ui.currentScreen == score);
		// At 450 nuts, only the 400 powerup level is affordable, so the score screen's badge reads
		// "1".
		Assert.Equal("1", scoreAlert.label.text);
		Currency.instance.nuts = 0;
		scene.ui.Forward(scene.home);
		Scene.StepUntil(() => scene.ui.currentScreen == scene.home);
		// With no nuts the badge hides instead of showing "0".
		Assert.False(homeAlert.gameObject.activeSelf);
	}

	[Fact]
	public void CurrencyClampsAtZeroAndReportsEveryChange()
	{
		Boot();
		var changes = new List<string>();
		Currency.onBalanceChanged += (type, from, to) => changes.Add(type + " " + from + " " + to);

		Currency.instance.IncreaseBy(CurrencyType.Nuts, 100);
		Currency.instance.DecreaseBy(CurrencyType.Nuts, 250);
		Currency.instance.DecreaseBy(CurrencyType.Spanners, 1);

		// 0 + 100 gives 100. Taking 250 stops at 0 rather than −150, and taking a spanner from
		// zero still reports the change as 0 to 0.
		Assert.Equal(new[] { "Nuts 0 100", "Nuts 100 0", "Spanners 0 0" }, changes);
	}

	[Fact]
	public void MysteryBoxesDrawEachPrizeByItsChance()
	{
		Boot();
		var scene = new UiScene();
		MysteryBoxReward box = scene.mysteryBox;
		// A show time of zero lets each box open without waiting.
		box.showTime = 0f;
		scene.Start();
		Config.mysteryBox.prizeList = new List<ConfigData_MysteryBox_Prize>
		{
			new ConfigData_MysteryBox_Prize { type = MysteryBoxPrizeType.Nuts, quantity = 1, chance = 1 },
			new ConfigData_MysteryBox_Prize { type = MysteryBoxPrizeType.Spanners, quantity = 1, chance = 0 },
			new ConfigData_MysteryBox_Prize { type = MysteryBoxPrizeType.MultiplierPlus5, quantity = 1, chance = 3 },
		};
		// Init runs again after the list is replaced, so the draws use the new chances.
		Config.mysteryBox.Init();

		// 4000 boxes with weights 1, 0 and 3 are expected to give about 1000 nuts and 3000
		// multipliers, and no spanners.
		box.Show(4000, 0);
		Scene.StepUntil(() => !box.gameObject.activeSelf, 5000);

		Assert.Equal(0, Currency.instance.spanners);
		Assert.InRange(Currency.instance.nuts, 850, 1150);
		// Every draw is nuts or a multiplier, so the two totals add up to 4000.
		Assert.Equal(4000 - Currency.instance.nuts, BoostsManager.instance.GetCount(BoostType.MultiplierPlus5));
	}
}
