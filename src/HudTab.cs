/*
 * Drives the in-run heads-up display. It listens to game-state transitions, per-second and points
 * metrics, shield changes, chunk entries and profile-picture caching, and turns them into button
 * slides, messages, the save-me offer, the resume countdown and a sliding score of the next table
 * entry to beat. The touch handlers act only in the matching game state, and each one either
 * changes that state or raises a static activation event for other code to handle. The save-me
 * panel's active flag is shared between the buttons and SaveMeCR: hiding it stops the countdown
 * from refusing on its own. The static event subscriptions made in Start are removed in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudTab : UITab
{
    public SpriteMeshGlyphExt message;
    /// <summary>
    /// Found in Start as the first child of message; every text and visibility change to message is
    /// copied onto it.
    /// </summary>
    SpriteMeshGlyphExt _messageDropShadow;
    public Button pauseButton;
    public Animation buttonSet1;
    public Animation buttonSet2;
    public Button shieldButton;
    public SpriteMeshGlyphExt shieldText;
    public Button multiplierPlus5Button;
    public SpriteMeshGlyphExt multiplierPlus5Text;
    public Button headstartButton;
    public SpriteMeshGlyphExt headstartText;
    public GameObject saveMeRoot;
    public SpriteMeshAtlasExt saveMeTimeBar;
    public Button saveMeButton;
    public SpriteMeshGlyphExt saveMeCostText;
    public SpriteMeshGlyphExt youHaveText;
    public GameObject skipSaveMeTouchBoxesRoot;
    public GameObject resumingRoot;
    public SpriteMeshGlyphExt resumingTimeText;
    public SpriteMeshGlyphExt resumingDropShadowTimeText;
    public SpriteMesh fullscreenSprite;
    public GameObject boostTimersRoot;
    public SpriteMeshGlyphExt mateScoreText;
    public SpriteMesh mateScorePic;
    public Texture2D defaultMateScorePicTexture;
    public Transform mateScoreRoot;
    /// <summary>
    /// Local x of mateScoreRoot when it is parked off screen; the slides move it between this value
    /// and 0.
    /// </summary>
    static readonly float MateScoreOffScreenX = 300;

    /// <summary>
    /// Raised once a save-me has been paid for, either in spanners or through the shop; what
    /// happens next is left to subscribers.
    /// </summary>
    public static System.Action onSaveMeActivated;
    public static System.Action onShieldActivated;
    public static System.Action onPlus5Activated;
    
    /// <summary>
    /// These are exact float comparisons, true only when the root sits exactly at a slide's end
    /// position.
    /// </summary>
    bool mateScoreRootIsOnScreen { get { return mateScoreRoot.localPosition.x == 0; } }
    bool mateScoreRootIsOffScreen { get { return mateScoreRoot.localPosition.x == MateScoreOffScreenX; } }

    /// <summary>
    /// True while the +5 multiplier button is on offer this run, from the 1-second tick until it is
    /// used or the 5-second tick withdraws it.
    /// </summary>
    bool _showPlus5 = false;
    /// <summary>
    /// A value of -1 means there is no score to beat; the points handler and RefreshMateScore
    /// return early on it.
    /// </summary>
    int _mateScore = 0;
    string _mateSocialId = string.Empty;
    /// <summary>
    /// Set for the 0.25 s of a slide, so points changes are ignored until the root has settled.
    /// </summary>
    bool _isMateScoreSlidingOn = false;
    bool _isMateScoreSlidingOff = false;
    bool _isMateScoreSliding { get { return _isMateScoreSlidingOn || _isMateScoreSlidingOff; } }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        // The material is copied so that swapping the mate picture's texture changes only this
        // renderer's copy, not the shared asset.
        var material = (Material)Instantiate(mateScorePic.meshRenderer.material);
        mateScorePic.meshRenderer.material = material;
        mateScorePic.meshRenderer.material.mainTexture = defaultMateScorePicTexture;

        pauseButton.onTouchEnded += OnPauseButton;

        saveMeButton.onTouchEnded += OnSaveMeButton;

        shieldButton.onTouchEnded += OnShieldButton;

        multiplierPlus5Button.onTouchEnded += OnPlus5Button;

        _messageDropShadow = message.transform.GetChild(0).GetComponent<SpriteMeshGlyphExt>();

        GameStateManager.onGameStateTransition += OnGameStateTransition;
        CurrentGame.onMetricChanged += OnMetricChanged;
        Shield.onStateChanged += OnShieldStateChanged;
        ScoreTable.onTableUpdated += OnScoreTableUpdated;
        ProfilePictureCache.onCached += OnProfilePictureCached;
        ChunkManager.onPlayerCarDidEnterChunk += onPlayerCarDidEnterChunk;

        // Every TouchBox under the skip root counts as a refusal, so a tap anywhere in those areas
        // declines the save-me.
        TouchBox[] skipSaveMeTouchBoxeList = skipSaveMeTouchBoxesRoot.GetComponentsInChildren<TouchBox>();
        foreach (TouchBox skipSaveMeTouchBox in skipSaveMeTouchBoxeList)
        {
            skipSaveMeTouchBox.onTouchEnded += OnSkipSaveMe;
        }
    }

    private void OnDestroy()
    {
        GameStateManager.onGameStateTransition -= OnGameStateTransition;
        CurrentGame.onMetricChanged -= OnMetricChanged;
        Shield.onStateChanged -= OnShieldStateChanged;
        ScoreTable.onTableUpdated -= OnScoreTableUpdated;
        ProfilePictureCache.onCached -= OnProfilePictureCached;
        ChunkManager.onPlayerCarDidEnterChunk -= onPlayerCarDidEnterChunk;
    }

    public override void Show()
    {
        base.Show();

        // Every overlay starts hidden; the +5 button comes back only if this run's 1-second tick
        // has already offered it.
        message.visible = false;
        _messageDropShadow.visible = message.visible;
        fullscreenSprite.gameObject.SetActive(false);
        saveMeRoot.SetActive(false);
        resumingRoot.SetActive(false);
        UpdateShieldButton();
        multiplierPlus5Button.gameObject.SetActive(_showPlus5);
        headstartButton.gameObject.SetActive(false);

        // Showing the HUD in the Resuming state runs the 3-2-1 countdown, which itself switches
        // the state to Playing.
        if (GameStateManager.state == GameState.Resuming)
            StartCoroutine("ResumeCR");
    }

    void UpdateShieldButton()
    {
        // The button and its count show only while the shield reports ready; OnShieldStateChanged
        // reruns this so the count stays current.
        if (Shield.instance.isReady)
        {
            shieldButton.gameObject.SetActive(true);
            UIHelper.SetText(shieldText, Shield.instance.GetCount());
        }
        else
        {
            shieldButton.gameObject.SetActive(false);
        }
    }

    void OnPauseButton(Button button, MyTouch touch)
    {
        // Pausing is allowed only mid-run, and the state changes before the pause screen is
        // pushed.
        if (GameStateManager.state == GameState.Playing)
        {
            GameStateManager.instance.ChangeState(GameState.Paused);
            UI.instance.Forward(UI.instance.pauseScreen);
        }
    }

    void OnSaveMeButton(Button button, MyTouch touch)
    {
        if (GameStateManager.state == GameState.SaveMe)
        {
            // Hiding the panel first makes SaveMeCR stop shrinking the timer bar and skip its
            // automatic refusal when the 2.5 s run out.
            saveMeRoot.SetActive(false);

            int cost = SaveMe.instance.cost;
            // Example: a cost of 3 with 5 spanners deducts 3, saves at once and activates; with 2
            // spanners the shop offer opens instead.
            if (Currency.instance.spanners >= cost)
            {
                Currency.instance.DecreaseBy(CurrencyType.Spanners, cost);
                PersistentData.instance.Save(true);
                ActivateSaveMe();
            }
            else
            {
                SaveMeCallToAction(cost);
            }
        }
    }

    void OnSkipSaveMe(TouchBox box, MyTouch touch)
    {
        // Hidden before the run ends, so the pending SaveMeCR finds the panel inactive and does
        // not end the run a second time.
        saveMeRoot.SetActive(false);
        SaveMeRefused();
    }

    void SaveMeCallToAction(int cost)
    {
        // The shared popup's text is set before Show, which receives only the button layout and
        // the result handler.
        UIHelper.SetText(Popup.instance.titleText, Text.Get("not_enough_spanners"));
        UIHelper.SetText(Popup.instance.mainText, Text.Get("get_more_spanners"));
        
        // Ok goes to the shop with the missing cost. Any other answer, and a shop result
        // other than Success, ends the run.
        System.Action<PopupResult> popupCompleteHandler = (PopupResult popupResult) =>
        {
            if (popupResult == PopupResult.Ok)
            {
                IAPHelper.CallToAction(CurrencyType.Spanners, cost,
                (IAPHelper.CallToActionResult callToActionResult) =>
                {
                    if (callToActionResult == IAPHelper.CallToActionResult.Success)
                        ActivateSaveMe();
                    // user cancelled shop.
                    else SaveMeRefused();
                });
            }
            else
            {   
                // user didnt want some spanners.
                SaveMeRefused();
            }            
        };

        Popup.instance.Show(PopupButtonConfig.TwoButtons, popupCompleteHandler);
    }

    void OnShieldButton(Button button, MyTouch touch)
    {
        // Works only mid-run; actually using the shield is up to the onShieldActivated
        // subscribers.
        if (GameStateManager.state == GameState.Playing)
        {
            if (onShieldActivated != null)
                onShieldActivated.Invoke();
        }
    }

    void OnPlus5Button(Button button, MyTouch touch)
    {
        // Clearing _showPlus5 keeps Show and the 5-second tick from bringing the button back; one
        // boost is spent before the event fires.
        _showPlus5 = false;
        multiplierPlus5Button.gameObject.SetActive(false);
        BoostsManager.instance.DecreaseCount(BoostType.MultiplierPlus5, 1);
        if (onPlus5Activated != null)
            onPlus5Activated.Invoke();
    }

    void OnGameStateTransition(GameStateTransition transition)
    {
        switch (transition)
        {
            case GameStateTransition.Idle_To_Playing:

                // A new run clears the +5 offer and both slide flags and parks the mate score off
                // screen at x 300. It slides the score on only when some table score is above the
                // current points.
                _showPlus5 = false;
                _isMateScoreSlidingOn = false;
                _isMateScoreSlidingOff = false;
                mateScoreRoot.SetLocalPositionX(MateScoreOffScreenX);
                if (FindNextMateScore())
                {
                    RefreshMateScore();
                    SlideMateScoreOnScreen();
                }
                break;

            case GameStateTransition.Playing_To_SaveMe:
                StartCoroutine("SaveMeCR");
                break;

            case GameStateTransition.SaveMe_To_Resurrecting:
                break;

            case GameStateTransition.Resurrecting_To_Playing:
                break;

            // Both ways of ending a run lead to the mission summary screen.
            case GameStateTransition.Playing_To_Ended:
            case GameStateTransition.SaveMe_To_Ended:
                UI.instance.Forward(UI.instance.missionSummaryScreen);
                break;

            case GameStateTransition.Playing_To_RestartingTutorial:
                // The fullscreen sprite is made opaque to cover the tutorial restart; the matching
                // transition back to Playing fades it out over 1 s.
                UIHelper.SetAlpha(fullscreenSprite, 1f);
                fullscreenSprite.gameObject.SetActive(true);
                break;

            case GameStateTransition.RestartingTutorial_To_Playing:
                StartCoroutine(Toolbox.Coroutines.RepeatActionForDurationThenDoAction(
                    1f,
                    (float t) =>
                    {
                        // Alpha falls as 1 - t, so the cover is fully transparent at t = 1, before
                        // it is deactivated.
                        UIHelper.SetAlpha(fullscreenSprite, 1f - t);
                    },
                    () =>
                    {
                        // done
                        fullscreenSprite.gameObject.SetActive(false);
                    }));
                break;

            case GameStateTransition.Ended_To_Idle:
                // Both button sets are put back on the HudButtonSetSlideOn clip, so the next run's
                // seconds ticks start them from the same pose.
                buttonSet1.animation.Reset();
                buttonSet1.animation.Sample("HudButtonSetSlideOn", 0f, 1f);
                buttonSet2.animation.Reset();
                buttonSet2.animation.Sample("HudButtonSetSlideOn", 0f, 1f);
                break;
        };
    }

    void OnMetricChanged(CurrentGameMetric metric, int fromValue, int toValue, object context = null)
    {
        // Seconds drive the button slides, outside the tutorial only. At 1 s the +5 offer and set
        // 1 slide on, at 4 s set 1 slides off, and at 5 s the +5 offer is withdrawn and set 2
        // slides on.
        if (metric == CurrentGameMetric.Seconds)
        {
            if (!Tutorial.instance.isActive)
            {
                // SLIDE ON
                if (toValue == 1)
                {
                    // plus 5 button slide
                    int boostCount = BoostsManager.instance.GetCount(BoostType.MultiplierPlus5);
                    // The +5 button is offered only when at least one MultiplierPlus5 boost is
                    // owned, and it shows that count.
                    _showPlus5 = boostCount > 0;
                    if (_showPlus5)
                    {
                        multiplierPlus5Button.gameObject.SetActive(true);
                        UIHelper.SetText(multiplierPlus5Text, (int)boostCount);
                    }
                    // button set 1
                    buttonSet1.animation.Play("HudButtonSetSlideOn");
                }
                // SLIDE OFF
                else if (toValue == 4)
                {
                    buttonSet1.animation.Play("HudButtonSetSlideOff");
                }
                // SLIDE ON
                else if (toValue == 5)
                {
                    if (_showPlus5)
                    {
                        _showPlus5 = false;
                        multiplierPlus5Button.gameObject.SetActive(false);
                    }
                    // button set 2
                    buttonSet2.animation.Play("HudButtonSetSlideOn");
                }
            }
        }
        // beat friend
        else if (metric == CurrentGameMetric.Points)
        {
            // A points change passes only after the first point, when there is a score to beat,
            // once the new total exceeds it and while no slide runs. Example: with a mate score of
            // 300, going from 295 to 305 passes. If no higher mate exists, a later step from 305
            // to 310 returns early, since _mateScore is then -1.
            if (fromValue <= 1)
                return;
            if (_mateScore < 0)
                return;
            if (toValue <= _mateScore)
                return;
            if (_isMateScoreSliding)
                return;

            // Player has toppled over this mate.
            if (FindNextMateScore())
            {
                // The next score is searched for again after the slide-off, since points may have
                // grown during the 0.25 s. Only then is it painted and slid back on with the
                // beat-friend sound.
                SlideMateScoreOffScreen(() =>
                {
                    if (FindNextMateScore())
                    {
                        RefreshMateScore();
                        SfxController.instance.PlayOneShot(AudioClipId.BeatFriendScore);
                        SlideMateScoreOnScreen();
                    }
                });
            }
            else
            {
                // No higher score is left, so _mateScore is now -1 and the panel stays off screen
                // for the rest of the run.
                SlideMateScoreOffScreen();
            }
        }
    }

    void onPlayerCarDidEnterChunk(Chunk chunk, Chunk previousChunk)
    {
        // Entering a StigEasy chunk shows the warning for 2 s when Stig allows the message.
        if (chunk.type == ChunkType.StigEasy)
        {
            if (Stig.instance.CanShowStigMessage())
            {
                StartCoroutine(MessageCR(Text.Get("avoid_the_stig"), 2f));
            }
        }
    }

    IEnumerator MessageCR(string text, float duration)
    {
        UIHelper.SetText(message, text);
        UIHelper.SetText(_messageDropShadow, text);
        message.visible = true;
        _messageDropShadow.visible = message.visible;
        yield return new WaitForSeconds(duration);
        message.visible = false;
        _messageDropShadow.visible = message.visible;
    }

    IEnumerator SaveMeCR()
    {
        // Timeline: after 0.125 s the screen is covered, and 0.5 s later the car, camera and Stig
        // are reset under the cover. It then fades out over 0.5 s, and after another 0.5 s the
        // offer panel appears, about 1.6 s before the 2.5 s timer starts.
        yield return new WaitForSeconds(0.125f);

        UIHelper.SetAlpha(fullscreenSprite, 1f);
        fullscreenSprite.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        // Clears obstacles, nuts and pickups in the -100 to 100 range, one frame before the lane
        // and car reset.
        ChunkManager.instance.RemoveObstaclesNutsPickups(-100f, 100f);

        yield return null;

        ChunkManager.instance.ResetToNearestLane();
        PlayerCar.instance.SendMessage("DoReset");
        GameCamera.instance.SendMessage("DoReset", true);

        // stig just behind
        StigCar.instance.carGfx.DoReset();
        StigCar.instance.carGfx.chassisAnimation.Play("ChassisRock");
        StigCar.instance.carGfx.helmetAnimation.Play("HelmetRock");

        // stig anim
        if (ChunkManager.instance.isInCentreLane)
        {
            // In the centre lane one of two save-me animations is picked at random; each side lane
            // has its own, and matching no lane plays nothing.
            string animName = Toolbox.RandomHelper.RandomValue(
            new string[]{
                "StigSaveMe_PC1",
                "StigSaveMe_PC2"});
            StigAnims.instance.theAnimation.Play(animName);
        }
        else if (ChunkManager.instance.isInLeftLane)
        {
            StigAnims.instance.theAnimation.Play("StigSaveMe_PL");
        }
        else if (ChunkManager.instance.isInRightLane)
        {
            StigAnims.instance.theAnimation.Play("StigSaveMe_PR");
        }

        yield return null;

        yield return StartCoroutine(Toolbox.Coroutines.RepeatActionForDuration(
            0.5f,
            (float t) =>
            {
                UIHelper.SetAlpha(fullscreenSprite, 1f - t);
            },
            null));

        fullscreenSprite.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        saveMeRoot.SetActive(true);
        int cost = SaveMe.instance.cost;
        UIHelper.SetText(saveMeCostText, cost.ToString());
        UIHelper.SetText(youHaveText, Text.Get("you_have_x",
          PersistentData.currency.spanners
          ));

        // The bar's x scale shrinks from 1 toward 0 over 2.5 s, for example to 0.5 at t = 0.5. It
        // stops updating once a button hides the panel.
        float duration = 2.5f;

        yield return StartCoroutine(Toolbox.Coroutines.RepeatActionForDuration(
            duration,
            (float t) =>
            {
                if (saveMeRoot.activeInHierarchy)
                {
                    saveMeTimeBar.transform.SetLocalScaleX(1f - t);
                }
            },
            null));

        // A panel that is still active means no answer came in time; it is hidden and the run ends
        // a frame later.
        if (saveMeRoot.activeInHierarchy)
        {
            saveMeRoot.SetActive(false);
            yield return null;
            SaveMeRefused();
        }
    }

    void SaveMeRefused()
    {
        // Every refusal path ends the run; the Ended transition then forwards to the mission
        // summary.
        GameStateManager.instance.ChangeState(GameState.Ended);
    }

    void ActivateSaveMe()
    {
        if (onSaveMeActivated != null)
            onSaveMeActivated.Invoke();
    }

    // shield
    //
    void OnShieldStateChanged()
    {
        UpdateShieldButton();
    }

    void OnScoreTableUpdated()
    {

    }

    // profile pics
    //
    void OnProfilePictureCached(bool success, ProfilePictureCache.CachedPicture cachedPicture)
    {
        // Only a successful cache of the current mate's picture triggers a repaint; an empty id
        // means there is no mate.
        if (success && _mateSocialId.Length > 0 && cachedPicture.playerId == _mateSocialId)
        {
            RefreshMateScore();
        }
    }

    void RefreshMateScore()
    {
        // With no mate nothing is painted. Otherwise the cached picture is used, falling back to
        // the default texture when the id is empty or nothing is cached yet;
        // OnProfilePictureCached repaints when the picture arrives.
        if (_mateScore < 0)
            return;

        ProfilePictureCache.CachedPicture cachedPicture = null;
        if (_mateSocialId.Length > 0)
        {
            cachedPicture = ProfilePictureCache.instance.FindCachedPicture(_mateSocialId);
        }

        if (cachedPicture == null)
        {
            mateScorePic.meshRenderer.material.mainTexture = defaultMateScorePicTexture;
        }
        else
        {
            mateScorePic.meshRenderer.material.mainTexture = cachedPicture.texture;
        }

        UIHelper.SetText(mateScoreText, _mateScore);
    }

    // mate score
    //
    bool FindNextMateScore()
    {
        bool found = false;

        // Scans the table from the last entry back and takes the first score above the current
        // points. Example: scores 500, 300, 100 at indices 0 to 2 with 150 points skip 100 and
        // pick 300. When none is higher, _mateScore stays -1 and the id stays empty.
        _mateScore = -1;
        _mateSocialId = string.Empty;

        List<ScoreTable.TableEntry> tableEntryList = ScoreTable.instance.tableEntryList;
        int count = tableEntryList.Count;
        for (int i = count - 1; i >= 0; i--)
        {
            ScoreTable.TableEntry tableEntry = tableEntryList[i];
            if (tableEntry.score <= CurrentGame.instance.points)
                continue;
            found = true;
            _mateScore = tableEntry.score;
            _mateSocialId = tableEntry.socialId;
            break;
        }

        return found;
    }

    void SlideMateScoreOnScreen(System.Action onDone = null)
    {
        // The flag blocks the points handler until the t == 1 step clears it, while x goes from
        // 300 at t = 0 to 0 at t = 1. The coroutine runs on the Toolbox surrogate, not on this
        // component.
        _isMateScoreSlidingOn = true;
        Toolbox.Coroutines.surrogate.StartCoroutine(Toolbox.Coroutines.RepeatActionForDuration(
            0.25f,
            (float t) =>
            {
                mateScoreRoot.SetLocalPositionX(MateScoreOffScreenX * (1f - t));
                if (t == 1f)
                {
                    _isMateScoreSlidingOn = false;
                    if (onDone != null)
                        onDone.Invoke();
                }
            },
            null));
    }

    void SlideMateScoreOffScreen(System.Action onDone = null)
    {
        // Mirror of the slide-on: x = 300 * t, for example 75 at t = 0.25, and onDone is called on
        // the t == 1 step after the flag is cleared.
        _isMateScoreSlidingOff = true;
        Toolbox.Coroutines.surrogate.StartCoroutine(Toolbox.Coroutines.RepeatActionForDuration(
            0.25f,
            (float t) =>
            {
                mateScoreRoot.SetLocalPositionX(MateScoreOffScreenX * t);
                if (t == 1f)
                {
                    _isMateScoreSlidingOff = false;
                    if (onDone != null)
                        onDone.Invoke();
                }
            },
            null));
    }

    // resuming
    //
    IEnumerator ResumeCR()
    {
        resumingRoot.SetActive(true);

        // Counts 3, 2, 1 with a sound for each number, waiting 1 s per number as measured with
        // MyTime.DeltaTime. It then plays the go sound, hides the countdown and resumes play.
        int count = 3;

        while (count > 0)
        {
            string text = count.ToString();
            UIHelper.SetText(resumingTimeText, text);
            UIHelper.SetText(resumingDropShadowTimeText, text);

            SfxController.instance.PlayOneShot(AudioClipId.Resume321);

            yield return StartCoroutine(
                Toolbox.Coroutines.WaitForSeconds(
                    1f,
                    MyTime.DeltaTime));

            count--;
        }

        SfxController.instance.PlayOneShot(AudioClipId.ResumeGo);

        resumingRoot.SetActive(false);

        GameStateManager.instance.ChangeState(GameState.Playing);
    }
}
