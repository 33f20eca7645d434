/// <summary>
/// Pause screen that mirrors the music and sound settings: Show loads each DualStateButton from
/// Settings, and a press writes the button's state back. It also shows one mission prize icon, the
/// special fridge once the set number reaches NumMissionSets and the multiplier otherwise.
/// </summary>
public class PauseTab : UITab
{
    public DualStateButton musicButton;
    public DualStateButton sfxButton;
    public SpriteMeshAtlasExt missionsPrizeMultiplierIcon;
    public SpriteMeshAtlasExt missionsPrizeSpecialFridgeIcon;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        musicButton.onPressed += () =>
        {
            Settings.instance.musicOn = musicButton.state;
        };

        sfxButton.onPressed += () =>
        {
            Settings.instance.sfxOn = sfxButton.state;
        };
    }

    public override void Show()
    {
        base.Show();
        musicButton.state = Settings.instance.musicOn;
        sfxButton.state = Settings.instance.sfxOn;
        missionsPrizeSpecialFridgeIcon.visible = Missions.instance.GetSetNumber() >= Missions.NumMissionSets;
        missionsPrizeMultiplierIcon.visible = !missionsPrizeSpecialFridgeIcon.visible;
    }
}
