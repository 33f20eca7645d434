/*
 * Results screen that badges Pitstop with the affordable-boost count on each show, starts play
 * from Idle through the tap-to-start button, and shows one rotating hint after five seconds of
 * both touch idleness and time since showing.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScoreScreen : UIScreen
{
	/// <summary>
	/// Must match the length of both hint arrays, because the persisted index wraps to 0 after the
	/// last hint.
	/// </summary>
	private const int NumHints = 3;
	public Button tapToStartButton;
	private readonly string[] _hintMessageIds = new[] { "great_boosts_available", "change_your_car", "change_your_helmet" };
	private readonly HintBar.ArrowLocation[] _hintArrowLocations = new[] { HintBar.ArrowLocation.Location3of4, HintBar.ArrowLocation.Location2of4, HintBar.ArrowLocation.Location2of4 };

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		tapToStartButton.onTouchEnded += OnTapToStartButton;
	}

	public override void Show(UI.Id? tab, System.Action onCompleted)
	{
		base.Show(tab, onCompleted);

		var alert = _navButtonGroup.GetButton(UI.Id.Pitstop).alert;
		int n = Shop.instance.GetNumAffordableBoosts();
		if (n > 0)
		{
			alert.gameObject.SetActive(true);
			UIHelper.SetText(alert.label, n.ToString());
		}
		else
		{
			alert.gameObject.SetActive(false);
		}
	}

	protected override void OnShow(UI.Id? tab)
	{
		StartCoroutine(HintbarCR());
	}

	private void OnTapToStartButton(Button button, MyTouch touch)
	{
		// Taps outside Idle are ignored, so a second tap after play has started does nothing.
		if (GameStateManager.state == GameState.Idle)
		{
			GameStateManager.instance.ChangeState(GameState.Playing);
			UI.instance.Forward(UI.instance.hudScreen);
		}
	}

	private IEnumerator HintbarCR()
	{
		while (true)
		{
			if (!HintBar.instance.isActive &&
				MyInput.instance.timeSinceLastTouch > 5.0f &&
				Time.time > showTime + 5.0f)
			{
				// The rotation persists: with index 2 the helmet hint shows at Location2of4, and
				// the next results screen starts again at 0.
				int index = PersistentData.misc.nextResultsScreenHint;
				string id = _hintMessageIds[index];
				string message = Text.Get(id);
				HintBar.ArrowLocation arrowLocation = _hintArrowLocations[index];
				HintBar.instance.Show(message, true, arrowLocation);
				if (index == (NumHints - 1)) PersistentData.misc.nextResultsScreenHint = 0;
				else PersistentData.misc.nextResultsScreenHint++;
				break;
			}
			yield return null;
		}
	}
}
