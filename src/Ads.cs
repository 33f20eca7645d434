/*
 * Shows interstitial ads on the home screen, on leaving the pitstop and on the results screen,
 * using the Chartboost, Fuseboxx or Vungle type that the config assigns to each slot. Nothing runs
 * unless ads are enabled in persistent data, and nothing is shown until the lifetime game count
 * reaches the config embargo. Start waits for persistent data, then config, then Main's start,
 * copies the slot settings, subscribes the event handlers and starts CacheAdsCR in a Job that is
 * paused while a race is played. Screen changes count visits and call ShowAdAfterDelay, which
 * shows an ad only when the game is Idle or Ended and the slot's provider has one ready. Each show
 * disables input and mutes music; provider callbacks or a one-second timer restore them.
 */
using System.Collections;
using Toolbox;
using UnityEngine;

public class Ads : MyMonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last Ads to wake is the one returned.
    /// </summary>
    public static Ads instance { get; private set; }

    /// <summary>
    /// The single interstitial location shared by every Chartboost cache, check and show call;
    /// Chartboost callbacks for any other id are ignored.
    /// </summary>
    private const string Id = "Interstitial";

    /// <summary>
    /// For example, with an embargo of 3, ads become possible once three lifetime games are
    /// recorded.
    /// </summary>
    private bool             isEmbargoOver    => PersistentData.lifetime.games >= _adEmbargo;
    private bool             areAdsEnabled    => PersistentData.misc.adsEnabled;
    /// <summary>
    /// Read fresh on each check, so it follows later changes to the persisted flag and game count.
    /// </summary>
    private bool             canShowAds       => areAdsEnabled && isEmbargoOver;

    /// <summary>
    /// Allows one home-screen ad per visit: cleared when a home ad is shown or scheduled, set again
    /// on leaving the home screen.
    /// </summary>
    private bool             _canShowOnHome   = true;
    private bool             _firstTimeOnHome = true;

    /// <summary>
    /// Moves NotAvailable, then RequestInProgress, then Available or NotAvailable when the request
    /// callback runs, and back to NotAvailable once shown; the cache loop requests only from
    /// NotAvailable, so requests never overlap.
    /// </summary>
    private FuseboxxAdState  _fuseboxxAdState = FuseboxxAdState.NotAvailable;

    private bool             _mainStartDone;
    private int              _adEmbargo;
    private AdType           _adOnHome         = AdType.None;
    private AdType           _adOnFirstResults = AdType.None;
    private AdType           _adOnResults      = AdType.None;
    private AdType           _adOnExitPitstop  = AdType.None;
    /// <summary>
    /// A frequency of N shows the slot's ad on every Nth qualifying visit; 0 or 1 shows it every
    /// time.
    /// </summary>
    private int              _adOnResultsFreq;
    private int              _adOnExitPitstopFreq;

    private int              _resultsCounter;
    private int              _pitstopCounter;


    /// <summary>
    /// Stops a second Chartboost cache request while one is in flight; OnChartboostAdCached clears
    /// it whether or not caching succeeded, so the next loop pass can retry.
    /// </summary>
    private bool             _isChartboostAdCaching;

    /// <summary>
    /// Runs CacheAdsCR so it can be paused and resumed around races.
    /// </summary>
    private Job              _job;

    public enum AdType
    {
        None,
        Chartboost,
        Fuseboxx,
        Vungle,
    }

    private enum FuseboxxAdState
    {
        NotAvailable,
        RequestInProgress,
        Available,
    }

    protected override void Awake()
    {
        base.Awake();

        instance = this;
    }

    /// <summary>
    /// Each wait must finish before the next step, so the slot settings read from config are only
    /// copied once persistent data, config and Main are ready.
    /// </summary>
    private IEnumerator Start ()
    {
        // wait for PD and load
        yield return StartCoroutine(PersistentData.instance.WaitForLoad());

        // Early out if ads disabled in the PD data
        if (!areAdsEnabled)
            yield break;

        // wait for Config to download
        yield return StartCoroutine(Config.WaitUntilReady());

        // Main reports completion through this event; the loop below polls the flag it sets.
        Main.onStartDone += OnMainStartDone;

        while (!_mainStartDone)
            yield return null;

        // Until these copies, every slot is None, so no handler would show or cache anything.
        _adEmbargo           = Config.misc.adEmbargo;
        _adOnHome            = Config.misc.adOnHome;
        _adOnFirstResults    = Config.misc.adOnFirstResults;
        _adOnResults         = Config.misc.adOnResults;
        _adOnResultsFreq     = Config.misc.adOnResultsFreq;
        _adOnExitPitstop     = Config.misc.adOnExitPitstop;
        _adOnExitPitstopFreq = Config.misc.adOnExitPitstopFreq;
        
        // Handlers are only subscribed when ads were enabled at load, so enabling them later in
        // the session has no effect until the next run.
        GameStateManager.onGameStateTransition += OnGameStateTransition;
        UI.onChangeScreenBegan += OnChangeScreenBegan;

        FuseboxxSystem.onRequestAd += OnFuseboxxRequestAd;
        FuseboxxSystem.onCloseAd += OnFuseboxxCloseAd;
        VGLSystem.onAdPlayed += OnVungleAdPlayed;

        _job = new Job(this);
        _job.Run(CacheAdsCR());

        // The Vungle type has no cache callback here, so this polls every frame until the first
        // home-screen ad is shown, then ends Start; later home visits go through
        // OnChangeScreenBegan.
        while (_adOnHome == AdType.Vungle)
        {
            // Like the cached-ad callbacks, this keeps to the embargo and the one ad per visit.
            if (canShowAds && _canShowOnHome && UI.instance.currentScreen == UI.instance.homeScreen && VGLManager.system.IsAdAvailable())
            {
                _canShowOnHome = false;
                ShowVungleAd();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Caching is paused from race start until the race ends, whether directly or from the save-me
    /// state.
    /// </summary>
    private void OnGameStateTransition(GameStateTransition transition)
    {
        switch (transition)
        {
            case GameStateTransition.Idle_To_Playing:
                // Stop any in flight ad caching
                _job.Pause();
                break;

            case GameStateTransition.SaveMe_To_Ended:
            case GameStateTransition.Playing_To_Ended:
                // new game just over, re-enable any ad caching
                _job.Resume();
                break;
        }
    }

    /// <summary>
    /// The branches are checked in order, so a change that leaves the home screen only resets the
    /// home flags, even when it opens the results or counts as another slot.
    /// </summary>
    private void OnChangeScreenBegan(UIScreen fromScreen, UIScreen toScreen)
    {
        MusicController.instance.Unmute();

        if (fromScreen == UI.instance.homeScreen)
        {
            // Leaving the home, reset flags
            _canShowOnHome = true;
            _firstTimeOnHome = false;
        }
        else if (toScreen == UI.instance.homeScreen)
        {
            //  Opening the Home screen - show any ad after a delay
            if (canShowAds && _canShowOnHome)
            {
                _canShowOnHome = false;

                // The flag is cleared even if nothing turns out to be ready a frame later, so a
                // later cache callback won't show a home ad on this visit either.
                ShowAdAfterDelay(_adOnHome);
            }
        }
        // Leaving the pitstop - check this ad type's frequency
        else if (fromScreen == UI.instance.pitstopScreen)
        {
            // Count towards showing an ad on pitstop exit
            if (canShowAds)
            {
                // With a frequency of 2, the first exit makes the count 1 and shows nothing; the
                // second makes it 2, resets it to 0 and schedules an ad.
                _pitstopCounter++;

                if (_pitstopCounter >= _adOnExitPitstopFreq)
                {
                    _pitstopCounter = 0;
                    ShowAdAfterDelay(_adOnExitPitstop);
                }
            }
        }
        // Opening the results - check this ad type's frequency
        else if (toScreen == UI.instance.scoreScreen)
        {
            // Count towards showing an ad on results screen
            if (canShowAds)
            {
                // Show the First Results ad first
                if (_adOnFirstResults != AdType.None)
                {
                    // The first-results ad is scheduled once per session; setting the slot to None
                    // also stops CacheAdsCR caching for it.
                    ShowAdAfterDelay(_adOnFirstResults);
                    _adOnFirstResults = AdType.None;
                }

                // Show with a different frequency
                _resultsCounter++;

                // This counter still advances on the visit that showed the first-results ad, so
                // both ads can be scheduled for the same visit.
                if (_resultsCounter >= _adOnResultsFreq)
                {
                    _resultsCounter = 0;
                    ShowAdAfterDelay(_adOnResults);
                }
            }
        }
    }

    private void OnMainStartDone ()
    {
        _mainStartDone = true;
    }

    #region Ads

    /// <summary>
    /// Only the home slot is shown straight from this callback, and only while the player is on the
    /// home screen and hasn't had a home ad this visit. This path calls ShowInterstitial directly,
    /// without the input disable and mute done by ShowChartboostAd.
    /// </summary>
    private void OnChartboostAdCached(bool success, string id)
    {
        if (!id.IsSameAs(Id))
            return;

        _isChartboostAdCaching = false;

        if (!canShowAds)
            return;

        if (_adOnHome == AdType.Chartboost)
        {
            // If first time there after boot before a chartboost interstitial was cached
            if (UI.instance.currentScreen == UI.instance.homeScreen && _canShowOnHome)
            {
                _canShowOnHome = false;
                CBManager.system.ShowInterstitial(Id, OnChartboostAdFinished);
            }
        }
    }

    /// <summary>
    /// Restores input and music when the Chartboost interstitial for this Id ends.
    /// </summary>
    private void OnChartboostAdFinished(CB.FinishType type, string id)
    {
        if (!id.IsSameAs(Id))
            return;

        // Enable input after native ad display
        MyInput.instance.inputDisabled = false;
        MusicController.instance.Unmute();
    }

    /// <summary>
    /// A failed request returns the state to NotAvailable, so the next CacheAdsCR pass requests
    /// again.
    /// </summary>
    private void OnFuseboxxRequestAd(bool success, string s)
    {
        if (success)
            _fuseboxxAdState = FuseboxxAdState.Available;
        else
            _fuseboxxAdState = FuseboxxAdState.NotAvailable;

        if (!canShowAds)
            return;

        if (_adOnHome == AdType.Fuseboxx)
        {
            // If first time there after boot before a fuseboxx ad was available
            if (UI.instance.currentScreen == UI.instance.homeScreen && _canShowOnHome)
            {
                _canShowOnHome = false;
                ShowFuseboxxAd();
            }
        }
    }

    private void OnFuseboxxCloseAd()
    {
        // Enable input after native ad display
        MyInput.instance.inputDisabled = false;
        MusicController.instance.Unmute();
    }

    /// <summary>
    /// The percentage isn't used; any report of a played ad restores input and music.
    /// </summary>
    private void OnVungleAdPlayed(int percentage)
    {
        // Enable input after native ad display
        MyInput.instance.inputDisabled = false;
        MusicController.instance.Unmute();
    }

    /// <summary>
    /// Re-enables input after one second of scaled time, whether or not the ad has closed yet.
    /// </summary>
    private IEnumerator EnableInputCR ()
    {
        // Disable input during ad display + multiple button presses
        yield return new WaitForSeconds(1);
        MyInput.instance.inputDisabled = false;
    }

    /// <summary>
    /// Every ten seconds, requests an ad for the provider of each slot. Slots share one Chartboost
    /// Id and one Fuseboxx state, so the guards stop duplicates within a pass: with home and
    /// results both Chartboost, the home check sets the caching flag and the results check then
    /// skips.
    /// </summary>
    private IEnumerator CacheAdsCR ()
    {
        // One wait instruction is created and reused for every pass.
        YieldInstruction wait = new WaitForSeconds(10);

        while (true)
        {
            // if chartboost is in any slot, request a cached ad if there isn't one there already

            if (_adOnHome == AdType.Chartboost)
            {
                if (!CBManager.system.IsInterstitialCached(Id) && !_isChartboostAdCaching)
                {
                    CBManager.system.CacheInterstitial(Id, OnChartboostAdCached);
                    _isChartboostAdCaching = true;
                }
            }
            else if (_adOnHome == AdType.Fuseboxx)
            {
                if (_fuseboxxAdState == FuseboxxAdState.NotAvailable)
                {
                    RequestFuseboxxAd();
                }
            }
            else if (_adOnHome == AdType.Vungle)
            {

            }

            if (_adOnFirstResults == AdType.Chartboost)
            {
                if (!CBManager.system.IsInterstitialCached(Id) && !_isChartboostAdCaching)
                {
                    CBManager.system.CacheInterstitial(Id, OnChartboostAdCached);
                    _isChartboostAdCaching = true;
                }
            }
            else if (_adOnFirstResults == AdType.Fuseboxx)
            {
                if (_fuseboxxAdState == FuseboxxAdState.NotAvailable)
                {
                    RequestFuseboxxAd();
                }
            }
            else if (_adOnFirstResults == AdType.Vungle)
            {

            }

            if (_adOnResults == AdType.Chartboost)
            {
                if (!CBManager.system.IsInterstitialCached(Id) && !_isChartboostAdCaching)
                {
                    CBManager.system.CacheInterstitial(Id, OnChartboostAdCached);
                    _isChartboostAdCaching = true;
                }
            }
            else if (_adOnResults == AdType.Fuseboxx)
            {
                if (_fuseboxxAdState == FuseboxxAdState.NotAvailable)
                {
                    RequestFuseboxxAd();
                }
            }
            else if (_adOnResults == AdType.Vungle)
            {

            }

            if (_adOnExitPitstop == AdType.Chartboost)
            {
                if (!CBManager.system.IsInterstitialCached(Id) && !_isChartboostAdCaching)
                {
                    CBManager.system.CacheInterstitial(Id, OnChartboostAdCached);
                    _isChartboostAdCaching = true;
                }
            }
            else if (_adOnExitPitstop == AdType.Fuseboxx)
            {
                if (_fuseboxxAdState == FuseboxxAdState.NotAvailable)
                {
                    RequestFuseboxxAd();
                }
            }
            else if (_adOnExitPitstop == AdType.Vungle)
            {

            }

            yield return wait;
        }
    }

    /// <summary>
    /// The state is set before the request so the loop sees RequestInProgress and won't request
    /// again until OnFuseboxxRequestAd runs.
    /// </summary>
    private void RequestFuseboxxAd ()
    {
        _fuseboxxAdState = FuseboxxAdState.RequestInProgress;
        FuseboxxSystem.instance.RequestAd();
    }

    /// <summary>
    /// Input is disabled before the ad opens and restored either by EnableInputCR or by
    /// OnFuseboxxCloseAd.
    /// </summary>
    private void ShowFuseboxxAd ()
    {
        // Disable input during native ad display + multiple button presses
        MyInput.instance.inputDisabled = true;
        StartCoroutine(EnableInputCR());

        MusicController.instance.Mute();

        // A shown ad is used up, so CacheAdsCR requests the next one.
        _fuseboxxAdState = FuseboxxAdState.NotAvailable;
        FuseboxxSystem.instance.ShowAd();
    }

    /// <summary>
    /// Input and music are restored by EnableInputCR and OnVungleAdPlayed.
    /// </summary>
    private void ShowVungleAd()
    {
        // Disable input during native ad display + multiple button presses
        MyInput.instance.inputDisabled = true;
        StartCoroutine(EnableInputCR());

        MusicController.instance.Mute();

        VGLManager.system.ShowAd (VGL.AdType.Normal);
    }

    /// <summary>
    /// OnChartboostAdFinished restores input and music when the interstitial ends.
    /// </summary>
    private void ShowChartboostAd ()
    {
        // Disable input during native ad display + multiple button presses
        MyInput.instance.inputDisabled = true;
        StartCoroutine(EnableInputCR());

        MusicController.instance.Mute();

        CBManager.system.ShowInterstitial(Id, OnChartboostAdFinished);
    }

    /// <summary>
    /// Checks readiness a frame later and shows nothing, with no retry, if the state is not Ended
    /// or Idle, the provider has no ad ready, or the type is None.
    /// </summary>
    private void ShowAdAfterDelay(AdType adType)
    {
        // Wait one frame so game state is updated before showing ads
        StartCoroutine(
            Coroutines.WaitForFramesThenDoAction (1,
                () =>
                {
                    // check the state after the wait
                    if (GameStateManager.state == GameState.Ended || GameStateManager.state == GameState.Idle)
                    {
                        // Interstitial
                        if (adType == AdType.Chartboost && CBManager.system.IsInterstitialCached(Id))
                        {
                            ShowChartboostAd();
                        }
                        else if (adType == AdType.Fuseboxx && _fuseboxxAdState == FuseboxxAdState.Available)
                        {
                            ShowFuseboxxAd();
                        }
                        else if (adType == AdType.Vungle && VGLManager.system.IsAdAvailable())
                        {
                            ShowVungleAd();
                        }
                    }
                })
        );
    }

    #endregion
}
