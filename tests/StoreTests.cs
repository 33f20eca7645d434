/*
 * Drives the in-app store through the Amazon IAP layer: bank buttons, packs bought to cover a
 * shortfall of nuts or spanners, the nut doubler offer, restores, and a product the shop lacks.
 * Each AmazonIAP.Pay comes before the tap whose purchase it answers, and a purchase with no Pay
 * before it fails, as Nuts2 shows. AmazonIAP.purchaseRequests collects every product asked for, so
 * its count shows which taps reached the store.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

public class StoreTests : World
{
	[Fact]
	public void BankButtonsWaitForProductsPacksCreditTheirCurrencyAndRemoveAdsLocks()
	{
		Boot();
		BankTab bank = new UiScene().Open<BankTab>(UI.Id.Bank, Tabs.FillBank);
		// On this first boot, without StockStore, Nuts1 is disabled and shows a placeholder cost.
		Assert.True(Tabs.BankButton(bank, "Nuts1").isDisabled);
		Assert.Equal("...", Tabs.BankButton(bank, "Nuts1").GetComponentInChildren<BankButtonOverlay>().costLabel.text);

		// Restarting with StockStore brings the products, so Nuts1 is enabled at $1.99.
		Restart(StockStore);
		var scene = new UiScene();
		bank = scene.Open<BankTab>(UI.Id.Bank, Tabs.FillBank);
		var results = new List<bool>();
		// Collects each purchase result in order: two successes, then Nuts2's failure.
		BankTab.onIAP += (category, item, success) => results.Add(success);
		Button nuts = Tabs.BankButton(bank, "Nuts1");
		Assert.False(nuts.isDisabled);
		Assert.Equal("$1.99", nuts.GetComponentInChildren<BankButtonOverlay>().costLabel.text);

		AmazonIAP.Pay("game.nuts.small");
		Scene.Tap(nuts);
		Assert.Equal(1000, Currency.instance.nuts);
		Assert.Equal(Text.Get("purchase_succeeded"), scene.popup.titleText.text);
		// BOUGHT_NUTS reports the new total, 1000, after a start at zero nuts.
		Assert.Equal("1000", Event("BOUGHT_NUTS")["NewNutsOwned"]);
		Scene.Tap(scene.popup.okButton);
		AmazonIAP.Pay("game.spanners.small");
		Scene.Tap(Tabs.BankButton(bank, "Spanners1"));
		Assert.Equal(10, Currency.instance.spanners);
		Assert.Equal("10", Event("BOUGHT_SPANNERS")["NewSpannersOwned"]);
		Scene.Tap(scene.popup.okButton);

		// No Pay precedes this tap, so the purchase fails and nuts stay at 1000.
		Scene.Tap(Tabs.BankButton(bank, "Nuts2"));
		Assert.Equal(Text.Get("purchase_failed"), scene.popup.titleText.text);
		Scene.Tap(scene.popup.okButton);
		Assert.Equal(1000, Currency.instance.nuts);
		Assert.Equal(new[] { true, true, false }, results);

		Button removeAds = Tabs.BankButton(bank, "RemoveAds");
		AmazonIAP.Pay("game.removeads");
		// Buying remove-ads turns ads off and locks the button with a gray label. Tapping it again
		// asks the store for nothing, so the requests stay at four: nuts, spanners, Nuts2 and
		// remove-ads.
		Scene.Tap(removeAds);
		Scene.Tap(scene.popup.okButton);
		Assert.False(PersistentData.misc.adsEnabled);
		Assert.True(removeAds.isLocked);
		Assert.Equal(Color.gray, removeAds.GetComponentInChildren<BankButtonOverlay>().itemLabel.color);
		Scene.Tap(removeAds);
		Assert.Equal(4, AmazonIAP.purchaseRequests.Count);
	}

	[Fact]
	public void WithTooFewNutsOkBuysTheCoveringPackThenGrantsTheItemAndBackChangesNothing()
	{
		StockStore();
		Boot();
		Currency.instance.nuts = 100;
		var scene = new UiScene();
		GarageTab garage = scene.AddTab<GarageTab>(UI.Id.Garage, Tabs.FillGarage);
		BoostsTab boosts = scene.AddTab<BoostsTab>(UI.Id.Boosts, Tabs.FillBoosts);
		scene.Start();
		scene.Show(garage);

		// 1,900 more nuts are needed: the 1,000 pack is too small, so the 5,000 pack is bought.
		Scene.Tap(Tabs.ListButton(garage.scrollingCarButtonsRoot, "Roadster"));
		Scene.Tap(garage.mainButton);
		Assert.Equal(Text.Get("not_enough_nuts"), scene.popup.titleText.text);
		AmazonIAP.Pay("game.nuts.medium");
		Scene.Tap(scene.popup.okButton);
		Assert.Equal(new[] { "game.nuts.medium" }, AmazonIAP.purchaseRequests);
		// 100 nuts plus the 5000 pack, less the Roadster's 2000, leaves 3100, and the Roadster
		// becomes the selected car.
		Assert.Equal(3100, Currency.instance.nuts);
		Assert.Equal((int)PlayerCarId.Roadster, PersistentData.garage.selectedCar);

		Scene.StepUntil(() => garage.scrollingCamera.transform.localPosition.y == 256f);
		Scene.Tap(Tabs.ListButton(garage.scrollingCarButtonsRoot, "Van"));
		Scene.Tap(garage.mainButton);
		// Back on the shortage popup buys no pack and grants no car.
		Scene.Tap(scene.popup.backButton);
		Assert.False(Garage.instance.IsCarOwned(PlayerCarId.Van));
		Assert.Equal(3100, Currency.instance.nuts);
		Assert.Single(AmazonIAP.purchaseRequests);

		Currency.instance.nuts = 300;
		scene.Show(boosts);
		Tabs.Buy(boosts, "IndestructableCar");
		AmazonIAP.Pay("game.nuts.small");
		Scene.Tap(scene.popup.okButton);
		// 300 nuts plus the 1000 pack, less the boost, leaves 800, so the boost costs 500.
		Assert.Equal(800, Currency.instance.nuts);
		Assert.Equal(1, BoostsManager.instance.GetCount(BoostType.IndestructableCar));
	}

	[Fact]
	public void WithTooFewSpannersOkBuysSpannersAndRevivesWhileBackOrARefusalEndsTheRun()
	{
		StockStore();
		UiScene scene = BootRunScene();
		scene.Play();

		PlayerCar.instance.Crash();
		Scene.StepUntil(() => scene.hud.saveMeRoot.activeSelf);
		Scene.Tap(scene.hud.saveMeButton);
		// No Pay precedes this OK, so the spanner purchase fails and the run ends.
		Scene.Tap(scene.popup.okButton);
		Assert.Equal(GameState.Ended, GameStateManager.state);

		scene.ToScoreScreen();
		Scene.Tap(scene.ui.scoreScreen.tapToStartButton);
		Scene.StepUntil(() => scene.ui.currentScreen == scene.ui.hudScreen);
		PlayerCar.instance.Crash();
		Scene.StepUntil(() => scene.hud.saveMeRoot.activeSelf);
		Scene.Tap(scene.hud.saveMeButton);
		AmazonIAP.Pay("game.spanners.small");
		Scene.Tap(scene.popup.okButton);
		Assert.Equal(GameState.Playing, GameStateManager.state);
		// The 10 spanners from the small pack, less one for the revive, leave 9, and play goes on.
		Assert.Equal(9, Currency.instance.spanners);

		Currency.instance.spanners = 1;
		PlayerCar.instance.Crash();
		Scene.StepUntil(() => scene.hud.saveMeRoot.activeSelf);
		Scene.Tap(scene.hud.saveMeButton);
		// Back on the popup ends the run, and the one spanner is not spent.
		Scene.Tap(scene.popup.backButton);
		Assert.Equal(GameState.Ended, GameStateManager.state);
		Assert.Equal(1, Currency.instance.spanners);
	}

	[Fact]
	public void TheScoreScreenOffersTheNutDoublerAtAConfiguredGameCount()
	{
		StockStore();
		UiScene scene = BootRunScene();
		// games is set to 2 before this run, and the nut doubler popup is expected on the score
		// screen that follows it.
		PersistentData.lifetime.games = 2;
		scene.Play();
		scene.EndRunBySkippingSaveMe();
		scene.ToScoreScreen();

		Scene.StepUntil(() => scene.popup.gameObject.activeSelf);
		Assert.Equal(Text.Get("nut_doubler"), scene.popup.titleText.text);
		// The nut doubler is answered with an ENTITLED receipt.
		AmazonIAP.Pay("game.nutdoubler", "ENTITLED");
		Scene.Tap(scene.popup.okButton);
		Assert.Equal(1, BoostsManager.instance.GetCount(BoostType.NutDoubler));
	}

	[Fact]
	public void RestoredNutDoublerAndRemoveAdsAreGrantedOnce()
	{
		StockStore();
		Boot();
		var scene = new UiScene();
		SettingsTab settings = scene.Open<SettingsTab>(UI.Id.Settings, Tabs.FillSettings);
		// The tab keeps the restore row hidden; it is shown here to reach the button.
		settings.restoreButton.transform.parent.gameObject.SetActive(true);

		Scene.Tap(settings.restoreButton);
		var receipt = new AmazonReceipt { type = "ENTITLED", sku = "game.nutdoubler" };
		// The nut doubler receipt arrives twice, yet only one doubler is granted.
		AmazonIAP.RaisePurchaseUpdates(null, new List<AmazonReceipt> { receipt, receipt, new AmazonReceipt { type = "ENTITLED", sku = "game.removeads" } });

		Assert.Equal(1, BoostsManager.instance.GetCount(BoostType.NutDoubler));
		Assert.False(PersistentData.misc.adsEnabled);
		Assert.Equal(Text.Get("restore_succeeded"), scene.popup.titleText.text);
		Scene.Tap(scene.popup.okButton);
		// Closing the restore popup returns input to the UI layer.
		Assert.Equal(InputLayer.UI, MyInput.instance.topLayer);
	}

	[Fact]
	public void AProductTheStoreLacksIsIgnored()
	{
		StockStore("game.freestuff");
		Boot();
		var scene = new UiScene();
		BankTab bank = scene.Open<BankTab>(UI.Id.Bank, Tabs.FillBank);
		Assert.Null(Shop.instance.FindIAPItemWithProductId("game.unknown"));

		// Tapping FreeStuff sends no purchase request and opens no popup.
		Scene.Tap(Tabs.BankButton(bank, "FreeStuff"));
		Assert.Empty(AmazonIAP.purchaseRequests);
		Assert.False(scene.popup.gameObject.activeSelf);
	}
}
