using System;

public static class MissionsHelper
{
	/// <summary>
	/// Skips an open mission for its nut cost; with too few nuts the buy-more popup offers the
	/// nuts. onDone runs only after a skip.
	/// </summary>
	public static void SkipMission(int index, Action onDone)
	{
		MissionSet.Mission mission = Missions.instance.missionSet.missions[index];
		if (mission.completed)
		{
			return;
		}
		int cost = mission.skipCost;
		Action skip = () =>
		{
			Missions.instance.CompleteMission(index, true);
			PersistentData.instance.Save(true);
			onDone();
		};
		if (Currency.instance.nuts >= cost)
		{
			Currency.instance.DecreaseBy(CurrencyType.Nuts, cost);
			skip();
			return;
		}
		UIHelper.SetText(Popup.instance.titleText, Text.Get("not_enough_nuts"));
		UIHelper.SetText(Popup.instance.mainText, Text.Get("get_more_nuts"));
		Popup.instance.Show(PopupButtonConfig.TwoButtons, result =>
		{
			if (result == PopupResult.Ok)
			{
				IAPHelper.CallToAction(CurrencyType.Nuts, cost, callToActionResult =>
				{
					if (callToActionResult == IAPHelper.CallToActionResult.Success)
					{
						skip();
					}
				});
			}
		});
	}
}
