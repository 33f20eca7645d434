/*
 * Shows the current mission set with its prize and set number, repainting on Show, on Refresh and
 * after a mission is skipped; unlike the summary screen, it never advances a completed set.
 */
using UnityEngine;

public class MissionsTab : UITab
{
    public SpriteMeshAtlasExt specialFridgePrizeIcon;
    public SpriteMeshAtlasExt multiplierPrizeIcon;
    public SpriteMeshGlyphExt prizeText;
    public SpriteMeshGlyphExt missionSetText;
    public Button aboutMultiplierButton;

    MissionBoxGroup _missionBoxGroup;

    protected override void Awake()
    {
        base.Awake();

        _missionBoxGroup = GetComponentInChildren<MissionBoxGroup>();
    }

    protected override void Start()
    {
        base.Start();

        _missionBoxGroup.onSkipMission += OnSkipMission;

        aboutMultiplierButton.onTouchEnded += OnAboutMultiplierButton;
    }
    
    public override void Show()
    {
        base.Show();

        Paint();
    }

    public override void Refresh()
    {
        base.Refresh();
        Paint();
    }

    void OnAboutMultiplierButton(Button button, MyTouch touch)
    {
        // Explains the score multiplier in a one-button popup with no result handler.
        UIHelper.SetText(Popup.instance.titleText, Text.Get("score_multiplier"));
        UIHelper.SetText(Popup.instance.mainText, Text.Get("score_multiplier_desc"));
        
        Popup.instance.Show(PopupButtonConfig.OneButton, null);
    }

    void OnSkipMission(int index)
    {
        // Repaints once the skip has finished, so the prize and set number reflect it.
        MissionsHelper.SkipMission(index, () =>
        {
            Refresh();
        });
    }

    void Paint()
    {
        // prize icons
        specialFridgePrizeIcon.visible = Missions.instance.GetSetNumber() >= Missions.NumMissionSets;
        multiplierPrizeIcon.visible = !specialFridgePrizeIcon.visible;

        if (multiplierPrizeIcon.visible)
        {
            UIHelper.SetText(prizeText, Text.Get("multiplier_plus1"));
        }
        else
        {
            UIHelper.SetText(prizeText, Text.Get("special_fridge"));
        }

        // The about button appears only while the prize is the multiplier, not the special fridge
        // reached at NumMissionSets.
        aboutMultiplierButton.isVisible = multiplierPrizeIcon.visible;

        // mission set number
        //
        int setNumber = Missions.instance.GetSetNumber();
        UIHelper.SetText(missionSetText, Text.Get("set", setNumber));
    }
}
