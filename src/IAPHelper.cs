using System;
using System.Collections.Generic;

/// <summary>
/// Purchases with their result popups, and the buy-more path used when a price is not covered.
/// </summary>
public static class IAPHelper
{
	public enum CallToActionResult
	{
		Success,
		Cancelled,
		Failed,
	}

	/// <summary>
	/// onProcessed gets the outcome either way; the popup then tells the player.
	/// </summary>
	public static void PurchaseAndShowPopup(IAP.Product product, Action<bool> onProcessed, Action onCancelled = null)
	{
		ShopIAP.instance.Purchase(product, (result, transaction) =>
		{
			bool success = result == IAP.PurchaseResult.Succeeded;
			onProcessed(success);
			if (result == IAP.PurchaseResult.Cancelled && onCancelled != null)
			{
				onCancelled();
			}
			ShowPopup(success ? "purchase_succeeded" : "purchase_failed");
		});
	}

	/// <summary>
	/// Only the first answer of the store counts.
	/// </summary>
	public static void RestoreAndShowPopup(Action<bool, IAP.TransactionList> onRestored, Action onCancelled = null)
	{
		bool answered = false;
		bool started = ShopIAP.instance.system.Restore((success, s, transactions) =>
		{
			if (answered)
			{
				return;
			}
			answered = true;
			onRestored(success, transactions);
			ShowPopup(success ? "restore_succeeded" : "restore_failed");
		});
		if (!started && onCancelled != null)
		{
			onCancelled();
		}
	}

	/// <summary>
	/// Buys the smallest pack of that currency that covers what the balance lacks of cost, credits
	/// it and takes the cost; callers do not take it again.
	/// </summary>
	public static void CallToAction(CurrencyType currency, int cost, Action<CallToActionResult> onDone)
	{
		int balance = currency == CurrencyType.Nuts ? Currency.instance.nuts : Currency.instance.spanners;
		List<ConfigData_Shop_Item> packs = Shop.instance.GetCategoryItems(currency == CurrencyType.Nuts ? ShopCategoryId.Nuts : ShopCategoryId.Spanners);
		ConfigData_Shop_Item pack = null;
		foreach (ConfigData_Shop_Item item in packs)
		{
			if (item.iap && item.quantity >= cost - balance && (pack == null || item.quantity < pack.quantity))
			{
				pack = item;
			}
		}
		IAP.Product product = pack == null ? null : ShopIAP.instance.FindProduct(pack.product);
		if (product == null)
		{
			onDone(CallToActionResult.Failed);
			return;
		}
		ShopIAP.instance.Purchase(product, (result, transaction) =>
		{
			if (result == IAP.PurchaseResult.Succeeded)
			{
				Currency.instance.IncreaseBy(currency, pack.quantity);
				Currency.instance.DecreaseBy(currency, cost);
				PersistentData.instance.Save(true);
				onDone(CallToActionResult.Success);
			}
			else
			{
				onDone(result == IAP.PurchaseResult.Cancelled ? CallToActionResult.Cancelled : CallToActionResult.Failed);
			}
		});
	}

	private static void ShowPopup(string id)
	{
		UIHelper.SetText(Popup.instance.titleText, Text.Get(id));
		UIHelper.SetText(Popup.instance.mainText, Text.Get(id + "_desc"));
		Popup.instance.Show(PopupButtonConfig.OneButton, null);
	}
}
