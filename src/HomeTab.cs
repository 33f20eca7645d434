/*
 * Runs the home tab. On show it adapts the settings button, the active touch area and the
 * tap-to-play label to whether the tutorial is done, loads the saved car and driver into the
 * preview, and starts play from the idle state when a touch begins.
 */
using System.Collections;
using UnityEngine;

public class HomeTab : UITab
{
  public Button bigButton;
  public Button settingsButton;
  public Transform tapToPlayRoot;
  public SpriteMeshGlyphExt tapToPlay;
  public TouchBox touchBox1;
  public TouchBox touchBox2;

  private Vector3 _defaultTapToPlayRootLocalPos;

  protected override void Awake()
  {
    base.Awake();
    // Stored so that Show can put the label back after a pre-tutorial show has moved it.
    _defaultTapToPlayRootLocalPos = tapToPlayRoot.localPosition;
  }

  protected override void Start()
  {
    base.Start();
    bigButton.onTouchEnded += OnBigButton;
    settingsButton.onTouchEnded += OnSettingsButton;
    touchBox1.onTouchBegan += OnTouchBegan;
    touchBox2.onTouchBegan += OnTouchBegan;
    touchBox1.onTouchEnded += OnTouchEnded;
    touchBox2.onTouchEnded += OnTouchEnded;
  }

  public override void Show()
  {
    base.Show();

    settingsButton.isVisible = PersistentData.lifetime.completedTutorial;

    // Exactly one touch box is active: box 2 after the tutorial, box 1 before it.
    touchBox2.enabled = PersistentData.lifetime.completedTutorial;
    touchBox1.enabled = !touchBox2.enabled;

    if (PersistentData.lifetime.completedTutorial)
    {
      tapToPlayRoot.localPosition = _defaultTapToPlayRootLocalPos;
    }
    else
    {
      tapToPlayRoot.SetLocalPositionX(0f);
      tapToPlayRoot.SetLocalPositionY(-870f);
    }

    PlayerCarId carId = (PlayerCarId)PersistentData.garage.selectedCar;
    PlayerCarHelper.SwapCar(carId);

		PlayerCarDriverId driverId = (PlayerCarDriverId)PersistentData.garage.selectedDriver;
		PlayerCarHelper.SwapDriver(driverId);

    // The label stays hidden for the first 3 seconds of each show.
    StartCoroutine("TapToPlayCR");
  }

  private IEnumerator TapToPlayCR()
  {
    tapToPlay.gameObject.SetActive(false);
    yield return new WaitForSeconds(3f);
    tapToPlay.gameObject.SetActive(true);
  }

  private void OnBigButton(Button button, MyTouch touch)
  {
    if (GameStateManager.state == GameState.Idle)
    {
    }
  }

  private void OnSettingsButton(Button button, MyTouch touch)
  {
    UI.instance.Forward(UI.instance.settingsScreen);
  }

  private void OnTouchBegan(TouchBox box, MyTouch touch)
  {
    BeginPlay();
  }

  private void OnTouchEnded(TouchBox box, MyTouch touch)
  { }

  /// <summary>
  /// Acts only from Idle. If the tutorial is not complete it activates the tutorial first, then
  /// switches to Playing and opens the HUD.
  /// </summary>
  private void BeginPlay()
  {
    if (GameStateManager.state == GameState.Idle)
    {
      if (!PersistentData.lifetime.completedTutorial)
      {
        Tutorial.instance.Activate();
      }
      GameStateManager.instance.ChangeState(GameState.Playing);
      UI.instance.Forward(UI.instance.hudScreen);
    }
  }
}
