/*
 * Sends gameplay, navigation and purchase events to the analytics service through FAAManager.
 * Start waits one frame, records version information and the device id, then subscribes handlers
 * to game, UI, shop, mission and challenge events. Each handler clears one shared parameter
 * dictionary, adds its parameters, and calls LogEvent, which appends version, data version and
 * test flag before sending the event under its enum name. Currency and multiplier values are
 * recorded at race start and before an IAP purchase so the later events can report before and
 * after values. Successful IAP purchases also raise lifetime totals in persistent data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class Analytics : MyMonoBehaviour
{
    public static Analytics instance { get; private set; }

    /// <summary>
    /// One dictionary reused by every event: each event must start with ClearParams, because
    /// Dictionary.Add throws on a key already present, including the Version, Data and IsTest keys
    /// that LogEvent adds.
    /// </summary>
    private Dictionary<string, string> _eventParams;
    /// <summary>
    /// Indexed by each EVENT's integer value, which works because the enum uses default numbering
    /// from 0 with no gaps.
    /// </summary>
    private string[] _eventNames;

    enum EVENT
    {
        GAME_OVER_PART1,
        GAME_OVER_PART2,
        GAME_OVER_PART3,

        MISSION_COMPLETED,

        MISSIONS_PAGE_OPENED,
        DAILY_PAGE_OPENED,
        MATES_PAGE_OPENED,
        GARAGE_CAR_PAGE_OPENED,
        GARAGE_HELMET_PAGE_OPENED,
        STATS_PAGE_OPENED,
        BOOSTS_PAGE_OPENED,
        BANK_PAGE_OPENED,
        SETTINGS_PAGE_OPENED,

        SOCIALGAMING_BUTTON_PRESSED,
        PROMOCODE_BUTTON_PRESSED,
        PROMOCODE_COMPLETED,

        VIDEO_LINK_WATCHED,

        IAP_SUMMARY,
        BOUGHT_NUTDOUBLER,
        BOUGHT_REMOVEADDS,
        BOUGHT_NUTS,
        BOUGHT_SPANNERS,

        GETFREESTUFF_OPENED,

        MEGANUT_UPGRADED,
        ROCKETROBIN_UPGRADED,
        NUTVACUUM_UPGRADED,
        SCOREDOUBLER_UPGRADED,
        INDESTRUCTIBLE_PURCHASED,
        MULTIPLIERPLUS5_PURCHASED,
        FRIDGE_PURCHASED,
        HELMET_PURCHASED,
        CAR_PURCHASED,
        DAILY_REWARD_GAINED,
        WEEKLY_CHALLENGE_BEATEN,
        DEATH
    }

    /// <summary>
    /// Values recorded at race start or purchase start, read when the matching end event is logged.
    /// </summary>
    private int                    _nutsBeforeRace;
    private int                    _spannersBeforeRace;
    private int                    _nutsBeforePurchase;
    private int                    _spannersBeforePurchase;
    /// <summary>
    /// Reset at race start and raised by OnBalanceChanged during the race.
    /// </summary>
    private int                    _spannersSpentDuringRace;
    private int                    _multiplierBeforeRace;

    private Chunk                  _lastChunkEntered;

    private string                 _version;
    private string                 _data;
    /// <summary>
    /// Stays true until Start reads the live-or-test setting.
    /// </summary>
    private bool                   _isTest = true;

    protected override void Awake()
    {
        base.Awake();

        instance = this;

        _eventParams = new Dictionary<string, string>(10);

        // Each name of each event following the indexed-enum layout
        System.Array eventValues = System.Enum.GetValues(typeof(EVENT));
        // For example, GAME_OVER_PART1 has value 0, so its name is stored at index 0.
        _eventNames = new string[eventValues.Length];

        foreach (EVENT e in eventValues)
        {
            _eventNames[(int)e] = e.ToString();
        }
    }

    /// <summary>
    /// Waiting one frame lets other components run their Start before their instances are read
    /// here.
    /// </summary>
    private IEnumerator Start()
    {
        yield return null;
            
        _version = AndroidUtils.version;
            
        // A fixed fallback data version is sent when no valid download is available.
        if (DataDownload.instance != null && DataDownload.instance.isValid)
            _data = DataDownload.instance.GetVersion();
        else
            _data = "0000000000";
            
        _isTest = LiveOrTest.isTest;
            
        // The device identifier is sent as the user id, with age and gender unknown.
        string id = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        int? age = null;
        string gender = null;
        FAAManager.system.SetUserInfo(id, age, gender);
            
        //  Game
        GameStateManager.onGameStateTransition += OnGameStateTransition;
        ChunkManager.onPlayerCarDidEnterChunk += OnPlayerCarDidEnterChunk;
        PlayerCar.onEvent += OnPlayerCarEvent;
        CurrentGame.onMetricChanged += OnMetricChanged;

        //  Pitstop
        PowerupManager.onPowerupLevelChanged += OnPowerupLevelChanged;
            
        //  Logbook
        Achievements.onCompleted += OnAchievementCompleted;
        UI.onChangeScreenBegan += OnChangeScreenBegan;
        UITab.onShowTab += OnShowTab;
            
        //	IAP
        ShopIAP.onPurchaseProductStarted += OnPurchaseProductStarted;
        ShopIAP.onPurchaseProductEnded += OnPurchaseProductEnded;
            
        BoostsTab.onBuySingleUseItem += OnBuySingleUseItem;
        BoostsTab.onBuyPowerupItem += OnBuyPowerupItem;
            
        GarageTab.onSwitchedToCarMode += OnSwitchedToCarMode;
        GarageTab.onSwitchedToDriverMode += OnSwitchedToDriverMode;
            
        GarageTab.onViewedVideo += OnViewedVideo;
        SettingsTab.onSocialGamingButton += OnSocialGamingButton;
        SettingsTab.onPromoCodeButton += OnPromoCodeButton;
            
        Missions.onMissionCompleted += OnMissionCompleted;
        PromoCodes.onCodeAccepted += OnPromoCodeAccepted;
            
        Currency.onBalanceChanged += OnBalanceChanged;
        MysteryBoxReward.onGiveReward += OnGiveMysteryBoxReward;
            
        DailyChallenge.onCompleted += OnDailyChallengeCompleted;
        WeeklyChallenge.onCompleted += OnWeeklyChallengeCompleted;
    }
    
    public void GetFreeStuffOpened()
    {
        ClearParams();
        LogEvent(EVENT.GETFREESTUFF_OPENED);
    }
    
    public void CarPurchased(PlayerCarId id, int cost)
    {
        ClearParams();
        AddParam("Id", id.ToString());
        AddParam("Nuts", cost);
        LogEvent(EVENT.CAR_PURCHASED);
    }

    public void HelmetPurchased(PlayerCarDriverId id, int cost)
    {
        ClearParams();
        AddParam("Id", id.ToString());
        AddParam("Nuts", cost);
        LogEvent(EVENT.HELMET_PURCHASED);
    }

    #region Game

    /// <summary>
    /// Race start records starting balances and the multiplier; race end, directly or through
    /// save-me, sends three game-over events, each with its own cleared parameter set.
    /// </summary>
    private void OnGameStateTransition(GameStateTransition transition)
    {
        CurrentGame game = CurrentGame.instance;

        switch (transition)
        {
            case GameStateTransition.Idle_To_Playing:

                _nutsBeforeRace = Currency.instance.nuts;
                _spannersBeforeRace = Currency.instance.spanners;
                _spannersSpentDuringRace = 0;
                _multiplierBeforeRace = Multiplier.instance.GetCurrent();
                break;

            case GameStateTransition.SaveMe_To_Ended:
            case GameStateTransition.Playing_To_Ended:
                
                ClearParams();
                // Integer division rounds down to a bucket: 12345 points gives 12000, and 87
                // seconds gives 80.
                AddParam("ScoreNear1000", game.points / 1000 * 1000);
                AddParam("TimeNear10", game.seconds / 10 * 10);
                AddParam("NutsAtStartNear100", _nutsBeforeRace / 100 * 100);
                AddParam("SpannersAtStartNear5", _spannersBeforeRace / 5 * 5);
                AddParam("NutsCollectedNear10", game.nuts / 10 * 10);
                AddParam("SpannersCollected", game.spannerCount);

                LogEvent(EVENT.GAME_OVER_PART1);

                ClearParams();
                AddParam("SpannersSpent", _spannersSpentDuringRace);
                AddParam("ScoreMultiplierPlus5Used", game.plus5);
                AddParam("IndestructiblesUsed", game.shieldCount);
                AddParam("HighScoreNear1000", PersistentData.lifetime.maxScore / 1000 * 1000);
                AddParam("BestTimeNear10", PersistentData.lifetime.maxSeconds / 10 * 10);
                AddParam("TotalGamesPlayed", PersistentData.lifetime.games);
                
                LogEvent(EVENT.GAME_OVER_PART2);
                
                ClearParams();
                // Reports the multiplier from race start, not its value at the end.
                AddParam("MultiplierLevel", _multiplierBeforeRace);
                AddParam("MegaNutLevel", PowerupManager.instance.GetLevel(PowerupType.MegaNut));
                AddParam("RocketRobinLevel", PowerupManager.instance.GetLevel(PowerupType.RocketRobin));
                AddParam("VacuumLevel", PowerupManager.instance.GetLevel(PowerupType.Hoover));
                AddParam("ScoreDoublerLevel", PowerupManager.instance.GetLevel(PowerupType.MultiplierTimes2));

                AddParam("DailyCogsHeld", PersistentData.dailyChallenge.cogsCollected);
                AddParam("WeeklyHelmetsHeld", PersistentData.weeklyChallenge.helmetsCollected);
                
                LogEvent(EVENT.GAME_OVER_PART3);
            
                break;
        }
    }

    private void OnPlayerCarDidEnterChunk(Chunk chunk, Chunk previous)
    {
        //	Record
        _lastChunkEntered = chunk;
    }

    private void OnPlayerCarEvent(PlayerCarEvent e)
    {
        // A death hit while the shield is active is not logged; the chunk is the last one entered,
        // or empty if none was entered yet.
        if ((e == PlayerCarEvent.HitDeath) && !Shield.instance.isActive)
        {
            ClearParams();
            AddParam("Chunk", _lastChunkEntered == null ? string.Empty : _lastChunkEntered.name);
            LogEvent(EVENT.DEATH);
        }
    }
    
    private void OnMetricChanged(CurrentGameMetric m, int from, int to, object context)
    {
    }

    #endregion

    #region Pitstop

    private void OnPowerupLevelChanged(PowerupType type, int level)
    {
    }

    #endregion

    #region Logbook

    private void OnAchievementCompleted(int index)
    {
    }
    #endregion

    private void OnChangeScreenBegan(UIScreen fromScreen, UIScreen toScreen)
    {
    }

    //  Opened a tab on particular screen
    private void OnShowTab(UITab tab)
    {
        //  Home screen tabs

        ClearParams();

        // Tabs not listed here log nothing.
        switch (tab.id)
        {
            case UI.Id.Missions: LogEvent(EVENT.MISSIONS_PAGE_OPENED); break;
            case UI.Id.Daily: LogEvent(EVENT.DAILY_PAGE_OPENED); break;
            case UI.Id.Mates: LogEvent(EVENT.MATES_PAGE_OPENED); break;
            
            case UI.Id.Stats: LogEvent(EVENT.STATS_PAGE_OPENED); break;
            case UI.Id.Boosts: LogEvent(EVENT.BOOSTS_PAGE_OPENED); break;
            case UI.Id.Bank: LogEvent(EVENT.BANK_PAGE_OPENED); break;
            case UI.Id.Settings: LogEvent(EVENT.SETTINGS_PAGE_OPENED); break;
        }
    }

    /// <summary>
    /// Recorded so the nut and spanner events can report balances from before the purchase.
    /// </summary>
    private void OnPurchaseProductStarted(IAP.Product product)
    {
        _nutsBeforePurchase = Currency.instance.nuts;
        _spannersBeforePurchase = Currency.instance.spanners;
    }

    private void OnPurchaseProductEnded(IAP.Product product, IAP.PurchaseResult result)
    {
        if (result == IAP.PurchaseResult.Succeeded)
        {
            ConfigData_Shop_Item item = Shop.instance.FindIAPItemWithProductId(product.id);

            // The lifetime total is raised before logging, so the event reports the new total.
            PersistentData.lifetime.iapTotalTiers += item.iapTier;

            // Days since first play come from the stored date and local time; TimeSpan.Days counts
            // whole days, so 36 hours gives 1.
            System.DateTime _firstPlayed = new System.DateTime(
                PersistentData.lifetime.yearFirstPlayed,
                PersistentData.lifetime.monthFirstPlayed,
                PersistentData.lifetime.dayFirstPlayed);
            
            System.DateTime _today = System.DateTime.Now;
            System.TimeSpan _span = _today.Subtract(_firstPlayed);

            //  Generic receipt
            ClearParams();
            AddParam("DaysSinceFirstPlayed", _span.Days);
            AddParam("ProductID", product.id);
            AddParam("IAPValue", item.iapTier);
            AddParam("LifetimeTotalIAPValue", PersistentData.lifetime.iapTotalTiers);
            AddParam("LifetimeNutsBought", 0);
            AddParam("LifetimeSpannersBought", 0);
            // The purchase counts as from the store only when the pitstop screen is current.
            AddParam("WhereFrom", UI.instance.currentScreen == UI.instance.pitstopScreen ? "Store" : "Prompt");
            LogEvent(EVENT.IAP_SUMMARY);

            // The item id checks come before the category checks, so each purchase sends at most
            // one follow-up event.
            if (item.id.IsSameAs("NutDoubler"))
            {
                ClearParams();
                LogEvent(EVENT.BOUGHT_NUTDOUBLER);
            }
            else if (item.id.IsSameAs("RemoveAds"))
            {
                ClearParams();
                LogEvent(EVENT.BOUGHT_REMOVEADDS);
            }
            else if (item.category.id == ShopCategoryId.Nuts)
            {
                // Lifetime nut counters are raised before logging, so the event includes this
                // purchase.
                PersistentData.lifetime.iapNutPurchases++;
                PersistentData.lifetime.iapNutTiers += item.iapTier;

                ClearParams();
                AddParam("ProductID", product.id);
                AddParam("OldNutsOwned", _nutsBeforePurchase);
                AddParam("NutsPurchased", item.quantity);
                AddParam("NewNutsOwned", Currency.instance.nuts);
                AddParam("LifetimeNumNutPurchases", PersistentData.lifetime.iapNutPurchases);
                AddParam("LifetimeNutIAPValue", PersistentData.lifetime.iapNutTiers);
                LogEvent(EVENT.BOUGHT_NUTS);
            }
            else if (item.category.id == ShopCategoryId.Spanners)
            {
                PersistentData.lifetime.iapSpannerPurchases++;
                PersistentData.lifetime.iapSpannerTiers += item.iapTier;

                ClearParams();
                AddParam("ProductID", product.id);
                AddParam("OldSpannersOwned", _spannersBeforePurchase);
                AddParam("SpannersPurchased", item.quantity);
                AddParam("NewSpannersOwned", Currency.instance.spanners);
                AddParam("LifetimeNumSpannerPurchases", PersistentData.lifetime.iapSpannerPurchases);
                AddParam("LifetimeSpannersIAPValue", PersistentData.lifetime.iapSpannerTiers);
                LogEvent(EVENT.BOUGHT_SPANNERS);
            }
        }
    }

    /// <summary>
    /// Nuts spent is added only for nut purchases; MysteryBox and NutDoubler purchases send nothing
    /// from here.
    /// </summary>
    private void OnBuySingleUseItem(BoostType boostType, CurrencyType currencyType, int count)
    {
        ClearParams();

        // common to all
        if (currencyType == CurrencyType.Nuts)
            AddParam("NutsSpent", count);

        switch (boostType)
        {
            case BoostType.IndestructableCar:
                
                // The owned count is read from persistent data when this handler runs.
                AddParam("NumNowOwned", PersistentData.boosts.indestructibleCar);
                LogEvent(EVENT.INDESTRUCTIBLE_PURCHASED);
                break;
                
            case BoostType.MultiplierPlus5:
                
                AddParam("NumNowOwned", PersistentData.boosts.multiplierPlus5);
                LogEvent(EVENT.MULTIPLIERPLUS5_PURCHASED);
                break;
                
            case BoostType.MysteryBox:
                break;

            case BoostType.NutDoubler:
                break;
        }
    }

    private void OnBuyPowerupItem(PowerupType powerupType, CurrencyType currencyType, int count)
    {
        // The level is read when the event is handled and reported as the level reached.
        int level = PowerupManager.instance.GetLevel(powerupType);

        ClearParams();

        // common to all
        AddParam("ToLevel", level);
        if (currencyType == CurrencyType.Nuts)
            AddParam("NutsSpent", count);

        switch (powerupType)
        {
            case PowerupType.MegaNut:
                
                LogEvent(EVENT.MEGANUT_UPGRADED);
                break;
                
            case PowerupType.RocketRobin:
                
                LogEvent(EVENT.ROCKETROBIN_UPGRADED);
                break;
                
            case PowerupType.Hoover:
                
                LogEvent(EVENT.NUTVACUUM_UPGRADED);
                break;
                
            case PowerupType.MultiplierTimes2:
                
                LogEvent(EVENT.SCOREDOUBLER_UPGRADED);
                break;
        }
    }

    private void OnSwitchedToCarMode()
    {
        ClearParams();
        LogEvent(EVENT.GARAGE_CAR_PAGE_OPENED);
    }

    private void OnSwitchedToDriverMode()
    {
        ClearParams();
        LogEvent(EVENT.GARAGE_HELMET_PAGE_OPENED);
    }

    private void OnViewedVideo(string url)
    {
        ClearParams();
        AddParam("Url", url);
        LogEvent(EVENT.VIDEO_LINK_WATCHED);
    }

    private void OnSocialGamingButton()
    {
        ClearParams();
        LogEvent(EVENT.SOCIALGAMING_BUTTON_PRESSED);
    }

    private void OnPromoCodeButton()
    {
        ClearParams();
        LogEvent(EVENT.PROMOCODE_BUTTON_PRESSED);
    }

    private void OnMissionCompleted(int index, bool skipped)
    {
        int setIndex = Missions.instance.missionSet.index;

        ClearParams();
        // Each set is treated as three consecutive ids: set 2, mission 1 gives 7.
        AddParam("MissionID", (setIndex * 3) + index);
        AddParam("Iteration", PersistentData.missions.iteration);
        // The flag is sent as "Yes" or "No".
        AddParam("PayToSkip", skipped);

        // A skipped mission reports its set's configured skip cost; a completed one reports 0.
        if(skipped)
            AddParam("NutsSpent", Config.missions.missionSetList[setIndex].missionSkipCost);
        else
            AddParam("NutsSpent", 0);

        LogEvent(EVENT.MISSION_COMPLETED);
    }

    private void OnPromoCodeAccepted(string code)
    {
        ClearParams();
        AddParam("PromoCodeText", code);
        LogEvent(EVENT.PROMOCODE_COMPLETED);
    }

    /// <summary>
    /// Counts only spanner decreases while in the save-me state; a change from 12 to 9 adds 3, and
    /// increases are ignored.
    /// </summary>
    private void OnBalanceChanged(CurrencyType type, int from, int to)
    {
        // if during game
        if (GameStateManager.state == GameState.SaveMe)
        {
            if(type == CurrencyType.Spanners)
            {
                if(to < from)
                {
                    _spannersSpentDuringRace += (from-to);
                }
            }
        }
    }

    private void OnGiveMysteryBoxReward(ConfigData_MysteryBox_Prize prize)
    {
        // Logged only when the reward is given on the pitstop screen, reporting the configured
        // MysteryBox cost rather than the amount charged.
        if (UI.instance.currentScreen == UI.instance.pitstopScreen)
        {
            ClearParams();

            ConfigData_Shop_Item item = Shop.instance.FindCategoryItemWithId(ShopCategoryId.SingleUse, "MysteryBox");

            AddParam("NutsSpent", item.cost);
            AddParam("RewardSize", prize.quantity);
            AddParam("RewardType", prize.type.ToString());
            LogEvent(EVENT.FRIDGE_PURCHASED);
        }
    }

    private void OnDailyChallengeCompleted(int index)
    {
        ClearParams();
        // The challenge index is 0-based, so it is sent as index + 1.
        AddParam("WhichDay", index + 1);
        AddParam("TotalDailyRewardsGained", PersistentData.dailyChallenge.numCompleted);
        LogEvent(EVENT.DAILY_REWARD_GAINED);
    }

    private void OnWeeklyChallengeCompleted(int index)
    {
        ClearParams();
        AddParam("WhichWeek", index + 1);
        AddParam("TotalWeeklyRewardsGained", PersistentData.weeklyChallenge.numCompleted);
        LogEvent(EVENT.WEEKLY_CHALLENGE_BEATEN);
    }

    #region Debug

    private void ClearParams()
    {
        _eventParams.Clear();
    }

    private void AddParam(string key, int val)
    {
        _eventParams.Add(key, val.ToString());
    }

    private void AddParam(string key, bool val)
    {
        // Booleans are sent as "Yes" or "No".
        _eventParams.Add(key, val ? "Yes" : "No");
    }

    private void AddParam(string key, string val)
    {
        _eventParams.Add(key, val);
    }
    
    /// <summary>
    /// Calls to this method are kept only when DEVELOPMENT_BUILD or UNITY_EDITOR is defined.
    /// </summary>
    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private void DumpParams(Dictionary<string, string> p)
    {
        Prime31.Utils.logObject(p);
    }

    /// <summary>
    /// Appends the three common keys to the caller's parameters and sends the event by the name
    /// stored for its enum value; calling it twice without ClearParams in between throws on the
    /// duplicate Version key.
    /// </summary>
    private void LogEvent(EVENT e)
    {
        AddParam("Version", _version);
        AddParam("Data", _data);
        AddParam("IsTest", _isTest);

        FAAManager.system.LogEvent(_eventNames[(int)e], _eventParams, false);
    }
    #endregion
}
