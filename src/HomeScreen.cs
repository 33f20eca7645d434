/*
 * Drives the home screen: after each show it toggles the navigation buttons by tutorial state,
 * badges the Pitstop button with the count of affordable boosts, and runs a coroutine that waits
 * for the player to go idle before showing one hint from a rotating set.
 */
using System.Collections;
using UnityEngine;

public class HomeScreen : UIScreen
{
	/// <summary>
	/// Must equal the length of both arrays below, because the persisted hint index wraps to 0 at
	/// this count.
	/// </summary>
	private const int NumHints = 4;
	private readonly string[] _hintMessageIds = new[] { "hintsbar_boostsandpowerups", "hintsbar_missions", "hintsbar_me", "hintsbar_mates" };
	private readonly HintBar.ArrowLocation[] _hintArrowLocations = new[] { HintBar.ArrowLocation.Location4of4, HintBar.ArrowLocation.Location1of4, HintBar.ArrowLocation.Location3of4, HintBar.ArrowLocation.Location2of4 };

	protected override void Awake()
	{
		base.Awake();

		_navButtonGroup = GetComponentInChildren<NavButtonGroup>();
	}

	public override void Show(UI.Id? tab, System.Action onCompleted)
	{
		base.Show(tab, onCompleted);

		// Before the tutorial is done the navigation buttons stay hidden, and OnShow starts no
		// hint coroutine.
		if (PersistentData.lifetime.completedTutorial)
		{
			_navButtonGroup.gameObject.SetActive(true);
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
		else
		{
			_navButtonGroup.gameObject.SetActive(false);
		}
	}

	protected override void OnShow(UI.Id? tab)
	{
		if (PersistentData.lifetime.completedTutorial)
		{
			StartCoroutine(HintbarCR());
		}
	}

	private IEnumerator HintbarCR()
	{
		while (true)
		{
			if (!HintBar.instance.isActive &&
				MyInput.instance.timeSinceLastTouch > 7.0f &&
				Time.time > showTime + 7.0f)
			{
				// The rotation persists between shows: with index 3 the mates hint shows at
				// Location2of4, and the index then resets to 0.
				int index = PersistentData.misc.nextHomeScreenHint;
				string id = _hintMessageIds[index];
				string message = Text.Get(id);
				HintBar.ArrowLocation arrowLocation = _hintArrowLocations[index];
				HintBar.instance.Show(message, true, arrowLocation);
				if (index == (NumHints - 1)) PersistentData.misc.nextHomeScreenHint = 0;
				else PersistentData.misc.nextHomeScreenHint++;
				break;
			}
			yield return null;
		}
	}
}
