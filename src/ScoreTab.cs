/*
 * Shows the end-of-run score screen: the new-best text and confetti follow the high-score flag,
 * and the saved car and driver are put back in place. On the first Show after a run ends, it
 * returns the game to Idle, shows brag rewards and awards mystery boxes. Once the reward window
 * closes, it may offer the nut doubler. These steps chain through coroutines that wait for the
 * MysteryBoxReward object to go inactive.
 */
using System.Collections;
using UnityEngine;

public class ScoreTab : UITab
{
    public SpriteMeshGlyphExt newBestText;
    public ParticleSystem confetti;

    SocialBrag socialBrag;

    protected override void Awake()
    {
        base.Awake();

        socialBrag = GetComponentInChildren<SocialBrag>();
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void Show()
    {
        base.Show();

        newBestText.visible = CurrentGame.instance.highScore;

        // Cleared before being toggled, so particles from an earlier visit are removed.
        confetti.Clear();
        confetti.gameObject.SetActive(CurrentGame.instance.highScore);
                
        PlayerCarId carId = (PlayerCarId)PersistentData.garage.selectedCar;
        PlayerCarHelper.SwapCar(carId);

        PlayerCarDriverId driverId = (PlayerCarDriverId)PersistentData.garage.selectedDriver;
        PlayerCarHelper.SwapDriver(driverId);

        // Only the first visit after a run, while the state is still Ended, awards anything; the
        // change to Idle keeps later visits from repeating it.
        if (GameStateManager.state == GameState.Ended)
        {
            GameStateManager.instance.ChangeState(GameState.Idle);
            
            socialBrag.ShowRewards(Config.misc.socialBragRewards && CurrentGame.instance.highScore);

            // mystery box count
            //
            int numMysteryBoxes = 0;
            int numSpecialMysteryBoxes = 0;

            // Example: a daily challenge whose last completed day prizes 2 mystery boxes, plus 1
            // box collected during the run and a weekly challenge, gives 3 normal boxes and 1
            // special box.
            if (CurrentGame.instance.dailyChallenge)
            {
                // last completed (to cover when the days change straight away)
                int completedIndex = DailyChallenge.instance.lastCompletedIndex;
                if (Config.dailyChallenge.dayList[completedIndex].prize == DailyChallengePrize.MysteryBox)
                {
                    int quantity = Config.dailyChallenge.dayList[completedIndex].quantity;
                    numMysteryBoxes += quantity;
                }
            }

            // any that played during the game.
            numMysteryBoxes += CurrentGame.instance.mysteryBoxCount;

            if (CurrentGame.instance.weeklyChallenge)
            {
                numSpecialMysteryBoxes++;
            }

            // show mystery boxes
            // then show nut doubler
            StartCoroutine(Toolbox.Coroutines.WaitForCoroutineThenDoAction(this,
                AwardMysteryBoxesCR(numMysteryBoxes, numSpecialMysteryBoxes),
                () =>
                {

                    int numNutDoublers = BoostsManager.instance.GetCount(BoostType.NutDoubler);
                    // The nut doubler is promoted only to players who own none, when promotion is
                    // on, store products are loaded and the lifetime game count equals one of the
                    // nutDoublerGames values; the first match starts a single promotion.
                    bool showNutDoubler = 
                        (numNutDoublers == 0) &&
                        Config.promotions.promoteNutDoubler &&
                        ShopIAP.instance.cacheState == ShopIAPCacheState.ProductsAvailable;
                    if (showNutDoubler)
                    {
                        int length = Config.promotions.nutDoublerGames.Length;
                        for (int i = 0; i < length; i++)
                        {
                            if (PersistentData.lifetime.games == Config.promotions.nutDoublerGames[i])
                            {
                                StartCoroutine(PromoteNutDoublerCR());
                                break;
                            }
                        }
                    }
                })        
            );
        }   // ended
    }

    IEnumerator AwardMysteryBoxesCR(int numMysteryBoxes, int numSpecialMysteryBoxes)
    {
        // The reward window opens only when there is something to award; either way, the loop then
        // waits for the window to be inactive, so it ends at once if the window is already closed.
        if (numSpecialMysteryBoxes > 0 || numMysteryBoxes > 0)
        {
            MysteryBoxReward.instance.Show(numMysteryBoxes, numSpecialMysteryBoxes);
        }

        while (MysteryBoxReward.instance.gameObject.activeInHierarchy)
        {
            yield return null;
        }
    }

    IEnumerator PromoteNutDoublerCR()
    {
        while (MysteryBoxReward.instance.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        // Waits for the reward window to close and one more second, then offers the nut doubler
        // only if the score screen is still current.
        yield return new WaitForSeconds(1f);

        // did the user leave the screen?
        if (UI.instance.currentScreen == UI.instance.scoreScreen)
        {
            PromoteNutDoubler();
        }
    }

    void PromoteNutDoubler()
    {
        UIHelper.SetText(Popup.instance.titleText, Text.Get("nut_doubler"));
        UIHelper.SetText(Popup.instance.mainText, Text.Get("nut_doubler_desc"));
        // The extra text line is shown and placed at local y -80.
        Popup.instance.miscText1.visible = true;
        Popup.instance.miscText1.transform.SetLocalPositionY(-80);
        UIHelper.SetText(Popup.instance.miscText1, Text.Get("get_it_now"));

        System.Action<PopupResult> popupCompleteHandler = (PopupResult popupResult) =>
        {
            if (popupResult == PopupResult.Ok)
            {
                // On Ok, the product for the NutDoubler shop item is looked up; without a product
                // nothing is bought, and a successful purchase adds one boost and saves at once.
                ConfigData_Shop_Item item = Shop.instance.FindCategoryItemWithId(ShopCategoryId.BoostsSpecial, "NutDoubler");

                System.Action<bool> purchaseComplete = (bool result) =>
                {
                    if (result)
                    {
                        BoostsManager.instance.IncreaseCount(BoostType.NutDoubler, 1);
                        PersistentData.instance.Save(true);
                    }
                };

                IAP.Product product = ShopIAP.instance.FindProduct(item.product);
                if (product != null)
                {
                    IAPHelper.PurchaseAndShowPopup(product, purchaseComplete);
                }
            }
        };

        Popup.instance.Show(PopupButtonConfig.TwoButtons, popupCompleteHandler);
    }
}
