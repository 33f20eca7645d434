/// <summary>
/// Pause screen whose resume button, only while the game is Paused, switches the state to Resuming
/// and forwards to the HUD screen.
/// </summary>
public class PauseScreen : UIScreen
{
	public Button resumeButton;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		resumeButton.onTouchEnded += OnResumeButton;
	}

	private void OnResumeButton(Button button, MyTouch touch)
	{
		if (GameStateManager.state == GameState.Paused)
		{
			GameStateManager.instance.ChangeState(GameState.Resuming);
			UI.instance.Forward(UI.instance.hudScreen);
		}
	}
}
