/*
 * Shows a text entry and checks the entered code against the config and the saved list of used
 * codes. A valid code grants its nuts, spanners and boosts, and a driver when it has a helmet
 * value. The code is then recorded and saved at once, the config's message is shown and
 * onCodeAccepted is raised.
 */
using System;
using UnityEngine;

/// <summary>
/// Asks for a code; a known code not used before grants its rewards once.
/// </summary>
public class PromoCodes : MonoBehaviour
{
	private static PromoCodes _instance;
	public static PromoCodes instance { get { return _instance; } }

	public static Action<string> onCodeAccepted;

	void Awake()
	{
		_instance = this;
	}

	public void EnterCode()
	{
		TextEntry.instance.Show(Text.Get("promo_code"), Text.Get("promo_code_desc"), string.Empty, OnCodeEntered);
	}

	private void OnCodeEntered(string text)
	{
		// Null text ends the call with no popup.
		if (text == null)
		{
			return;
		}
		// Trimmed and lowercased, so an entry of " ABC " matches only a config code written as
		// "abc".
		string code = text.Trim().ToLower();
		ConfigData_PromoCodes_PromoCode promo = Config.promoCodes.promoCodeList.Find(p => p.code == code);
		if (promo == null || PersistentData.promoCodes.used.Contains(code))
		{
			ShowPopup(Text.Get("promo_code_invalid"));
			return;
		}
		Currency.instance.IncreaseBy(CurrencyType.Nuts, promo.nutQty);
		Currency.instance.IncreaseBy(CurrencyType.Spanners, promo.spannerQty);
		BoostsManager.instance.IncreaseCount(BoostType.IndestructableCar, promo.shieldQty);
		BoostsManager.instance.IncreaseCount(BoostType.MultiplierPlus5, promo.plus5Qty);
		if (!string.IsNullOrEmpty(promo.helmet))
		{
			Garage.instance.SetDriverOwned(promo.driverId);
		}
		PersistentData.promoCodes.used.Add(code);
		// Saved immediately, so the used code is on disk before the popup appears.
		PersistentData.instance.Save(true);
		ShowPopup(promo.message);
		if (onCodeAccepted != null)
		{
			onCodeAccepted(code);
		}
	}

	private static void ShowPopup(string message)
	{
		UIHelper.SetText(Popup.instance.titleText, Text.Get("promo_code"));
		UIHelper.SetText(Popup.instance.mainText, message);
		Popup.instance.Show(PopupButtonConfig.OneButton, null);
	}
}
