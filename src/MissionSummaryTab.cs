/*
 * Shows the mission summary after a run. When the current mission set is complete, the next button
 * becomes a two-step flow: the first tap slides the main box off, advances to the next set,
 * repaints and slides the box back on, and a later tap moves to the score screen. A small state
 * field, set in Show and by mission skips, decides what each tap does.
 */
using UnityEngine;

public class MissionSummaryTab : UITab
{
    public SpriteMeshAtlasExt specialFridgePrizeIcon;
    public SpriteMeshAtlasExt multiplierPrizeIcon;
    public SpriteMeshGlyphExt prizeText;
    public SpriteMeshGlyphExt missionSetText;
    public Transform mainBoxRoot;
    public Button nextButton;

    MissionBoxGroup _missionBoxGroup;

    /// <summary>
    /// Normal and DoneMissionSetAdvance go straight to the score screen; while
    /// MissionSetAdvanceInProgress, taps do nothing and the button is disabled as well.
    /// </summary>
    State _state;

    enum State
    {
        Normal,
        ReadyForMissionSetAdvance,
        MissionSetAdvanceInProgress,
        DoneMissionSetAdvance,
    }

    enum SlideType
    {
        OnScreen,
        OffScreen,
    }

    protected override void Awake()
    {
        base.Awake();

        _missionBoxGroup = GetComponentInChildren<MissionBoxGroup>();
    }

    protected override void Start()
    {
        base.Start();

        _missionBoxGroup.onSkipMission += OnSkipMission;

        nextButton.onTouchEnded += OnNextButton;
    }

    public override void Show()
    {
        base.Show();

        if (Missions.instance.IsMissionSetCompleted())
        {
            _state = State.ReadyForMissionSetAdvance;
        }
        else
        {
            _state = State.Normal;
        }

        Paint();
    }

    public override void Refresh()
    {
        base.Refresh();
        Paint();
    }

    void OnSkipMission(int index)
    {
        // A skip that completes the set arms the advance; otherwise Refresh repaints without
        // touching the state.
        MissionsHelper.SkipMission(index, () =>
        {
            // check if mission set completed
            if (Missions.instance.IsMissionSetCompleted())
            {
                _state = State.ReadyForMissionSetAdvance;
            }
            Refresh();
        });
    }

    void OnNextButton(Button button, MyTouch touch)
    {
        if (_state == State.Normal)
        {
            UI.instance.Forward(UI.instance.scoreScreen);
        }
        else if (_state == State.ReadyForMissionSetAdvance)
        {
            // The button is disabled and the state is moved first, so a second tap cannot start
            // another advance mid-slide; both are restored only after the box slides back on.
            button.isDisabled = true;
            _state = State.MissionSetAdvanceInProgress;
            SlideMainBox(SlideType.OffScreen, () =>
            {
                Missions.instance.GoToNextMissionSet();
                Refresh();
                SlideMainBox(SlideType.OnScreen, () =>
                {
                    _state = State.DoneMissionSetAdvance;
                    button.isDisabled = false;
                });
            });
        }
        else if (_state == State.DoneMissionSetAdvance)
        {
            UI.instance.Forward(UI.instance.scoreScreen);
        }
    }

    void Paint()
    {
        // prize icons
        specialFridgePrizeIcon.visible = Missions.instance.GetSetNumber() >= Missions.NumMissionSets;
        // Exactly one prize icon shows: the special fridge once the set number reaches
        // NumMissionSets, and the multiplier before that.
        multiplierPrizeIcon.visible = !specialFridgePrizeIcon.visible;

        if (multiplierPrizeIcon.visible)
        {
            UIHelper.SetText(prizeText, Text.Get("multiplier_plus1"));
        }
        else
        {
            UIHelper.SetText(prizeText, Text.Get("special_fridge"));
        }

        // mission set number
        int setNumber = Missions.instance.GetSetNumber();
        UIHelper.SetText(missionSetText, Text.Get("set", setNumber));
    }

    // slide
    //
    void SlideMainBox(SlideType slideType, System.Action onDone = null)
    {
        Toolbox.Coroutines.surrogate.StartCoroutine(Toolbox.Coroutines.RepeatActionForDurationThenDoAction(
            0.3f,
            (float t) =>
            {
                // x runs from 0 to -1600 when sliding off and from -1600 back to 0 when sliding
                // on; for example, t = 0.25 gives -400 off and -1200 on.
                float localPositionX = -1600f * (slideType == SlideType.OnScreen ? 1f - t : t);
                mainBoxRoot.SetLocalPositionX(localPositionX);
            },
            () =>
            {
                // done
                if (onDone != null)
                    onDone.Invoke();
            }));
    }
}
