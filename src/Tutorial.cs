/*
 * Activate sets isActive, zeroes the start second and shows TutorialUI with the "tutorial" text. A
 * RestartingTutorial_To_Playing transition moves the start to the game's current seconds. Each
 * change to the Seconds metric is measured from that start. Completion clears isActive, sets the
 * lifetime completedTutorial flag, saves and hides the UI.
 */
using UnityEngine;

/// <summary>
/// The first run: it shows the tutorial overlay and is completed by surviving secondsToComplete
/// seconds since the run or its last restart.
/// </summary>
public class Tutorial : MonoBehaviour
{
	private static Tutorial _instance;
	public static Tutorial instance { get { return _instance; } }

	public float secondsToComplete = 10f;

	private int _startSeconds;

	public bool isActive { get; private set; }

	void Awake()
	{
		_instance = this;
		CurrentGame.onMetricChanged += OnMetricChanged;
		GameStateManager.onGameStateTransition += OnGameStateTransition;
	}

	public void Activate()
	{
		isActive = true;
		_startSeconds = 0;
		ShowUI(true);
	}

	private void OnGameStateTransition(GameStateTransition transition)
	{
		if (isActive && transition == GameStateTransition.RestartingTutorial_To_Playing)
		{
			_startSeconds = CurrentGame.instance.seconds;
		}
	}

	private void OnMetricChanged(CurrentGameMetric metric, int from, int to, object context)
	{
		// With a restart at second 12 and secondsToComplete 10, the change to 22 gives 22 - 12 =
		// 10, which completes the tutorial.
		if (isActive && metric == CurrentGameMetric.Seconds && to - _startSeconds >= secondsToComplete)
		{
			isActive = false;
			PersistentData.lifetime.completedTutorial = true;
			PersistentData.instance.Save(true);
			ShowUI(false);
		}
	}

	private void ShowUI(bool show)
	{
		if (TutorialUI.instance != null)
		{
			TutorialUI.instance.gameObject.SetActive(show);
			if (show)
			{
				UIHelper.SetText(TutorialUI.instance.text, Text.Get("tutorial"));
			}
		}
	}
}
