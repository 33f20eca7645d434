/*
 * Pitstop screen that locks its currency button and ignores its taps, and after five seconds
 * without a touch shows one more-nuts hint per show.
 */
using System.Collections;
using UnityEngine;

public class PitstopScreen : UIScreen
{
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		_currencyButton.isLocked = true;
	}

	protected override void OnShow(UI.Id? tab)
	{
		StartCoroutine(HintbarCR());
	}

	private IEnumerator HintbarCR()
	{
		while (true)
		{
			// Unlike the home and score screens, there is no delay measured from showTime here,
			// only touch idleness.
			if (!HintBar.instance.isActive &&
				MyInput.instance.timeSinceLastTouch > 5.0f)
			{
				string message = Text.Get("hintsbar_morenuts");
				HintBar.ArrowLocation arrowLocation = HintBar.ArrowLocation.Location3of3;
				HintBar.instance.Show(message, true, arrowLocation);
				break;
			}
			yield return null;
		}
	}

	protected override void OnCurrencyButton(Button button, MyTouch touch) { }
}
