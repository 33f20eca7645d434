/*
 * Builds a scrolling list of shop boosts, with one cloned item per shop entry in three categories
 * and headings before the single-use and powerup groups. Items raise static events, and this tab
 * reacts to them. It closes other open items on touch, rebuilds the layout when one opens or
 * closes, blocks input during those animations and handles the buy button. A special item is
 * bought in-app. Boosts and powerups are paid in nuts, with a top-up popup when the balance is
 * short.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BoostsTab : UITab
{
	/// <summary>
	/// Raised with the result from each special-category in-app purchase callback.
	/// </summary>
	public static Action<ConfigData_Shop_Category, ConfigData_Shop_Item, bool> onIAP; // category, item, success
	public static Action<BoostType, CurrencyType, int> onBuySingleUseItem;
	public static Action<PowerupType, CurrencyType, int> onBuyPowerupItem;

	#region Inspector

	public Transform elementsParent;
	public BoostsTabHeading headingToClone;
	public BoostsTabItem itemToClone;

	#endregion

	#region Fields

	/// <summary>
	/// Holds headings and items in display order. Only BoostsTabItem entries have buttons, and this
	/// order sets the layout in RepositionElements.
	/// </summary>
	private List<BoostsTabElement> _elements;
	private bool _elementsDisabled;

	#endregion

	#region Monobehaviour

	protected override void Awake()
	{
		base.Awake();
		_elements = new List<BoostsTabElement>(16);
	}

	protected override void Start()
	{
		base.Start();

		BoostsTabElement element;

		// BOOSTS SPECIAL
		ShopCategoryId cid = ShopCategoryId.BoostsSpecial;
		ConfigData_Shop_Category cat = Shop.instance.GetCategory(cid);
		List<ConfigData_Shop_Item> items = Shop.instance.GetCategoryItems(cid);
		// The special group has no heading, so its items come first.
		for (int i = 0; i < items.Count; i++)
		{
			ConfigData_Shop_Item item = items[i];
			element = CreateItem(cat, item);
			_elements.Add(element);
		}

		// BOOSTS
		cid = ShopCategoryId.SingleUse;
		cat = Shop.instance.GetCategory(cid);
		items = Shop.instance.GetCategoryItems(cid);
		element = CreateHeading(cat);
		_elements.Add(element);
		for (int i = 0; i < items.Count; i++)
		{
			ConfigData_Shop_Item item = items[i];
			element = CreateItem(cat, item);
			_elements.Add(element);
		}

		// POWERUPS
		cid = ShopCategoryId.Powerups;
		cat = Shop.instance.GetCategory(cid);
		items = Shop.instance.GetCategoryItems(cid);
		element = CreateHeading(cat);
		_elements.Add(element);
		for (int i = 0; i < items.Count; i++)
		{
			ConfigData_Shop_Item item = items[i];
			element = CreateItem(cat, item);
			_elements.Add(element);
		}

		// Cleanup
		Destroy(headingToClone.gameObject);
		Destroy(itemToClone.gameObject);

		// These events are static and shared by all items; OnDestroy removes the same handlers.
		BoostsTabItem.onTouched += OnTouched;
		BoostsTabItem.onBuyButtonPressed += OnBuyButtonPressed;
		BoostsTabItem.onStateChanged += OnStateChanged;
		BoostsTabItem.onOpening += OnOpeningOrClosing;
		BoostsTabItem.onClosing += OnOpeningOrClosing;

		cameraScroller.onTouchMoving += () => SetElementsDisabled(true);
		cameraScroller.onTouchFinished += () => SetElementsDisabled(false);

		ShopIAP.onStateChanged += OnShopIAPStateChanged;
	}

	private void OnDestroy()
	{
		BoostsTabItem.onTouched -= OnTouched;
		BoostsTabItem.onBuyButtonPressed -= OnBuyButtonPressed;
		BoostsTabItem.onStateChanged -= OnStateChanged;
		BoostsTabItem.onOpening -= OnOpeningOrClosing;
		BoostsTabItem.onClosing -= OnOpeningOrClosing;
		ShopIAP.onStateChanged -= OnShopIAPStateChanged;
	}

	public override void Show()
	{
		base.Show();

		Refresh();
	}

    #endregion

    #region Implementation

	public override void Refresh()
	{
		base.Refresh();

		// Re-enables item buttons, and is a no-op if they were not disabled.
		SetElementsDisabled(false);
		RepositionElements();
	}

	private void SetElementsDisabled(bool disabled)
	{
		if (_elementsDisabled != disabled)
		{
			for (int i = 0; i < _elements.Count; i++)
			{
				BoostsTabItem item = _elements[i] as BoostsTabItem;
				if (item != null)
				{
					item.buttonsDisabled = disabled;
				}
			}

            _elementsDisabled = disabled;
		}
	}

	private void RepositionElements()
	{
		// Each element is placed at yPos, then the cursor drops by its height plus a 20 gap. For
		// example, heights 100 and 200 put two elements at -40 and -160 and leave yPos at -380, so
		// the scroll limit is 620.
		float yPos = -40f;

		for (int i = 0; i < _elements.Count; i++)
		{
			BoostsTabElement ele = _elements[i];
			ele.localPositionY = yPos;
			yPos -= ele.GetHeight();
			yPos -= 20f;
		}

		cameraScroller.min = yPos + 1000f;
	}

    #endregion

    #region Event Handlers

	private void OnOpeningOrClosing(BoostsTabItem item, float height)
	{
		// The height argument is unused; the layout is rebuilt from each element's current
		// GetHeight.
		RepositionElements();
	}

	private void OnShopIAPStateChanged(ShopIAPCacheState state)
	{
		if (state == ShopIAPCacheState.ProductsAvailable)
		{
			Refresh();
		}
	}

    private void OnTouched(BoostsTabItem item)
	{
		// Close all
		for (int i = 0; i < _elements.Count; i++)
		{
			BoostsTabItem itr = _elements[i] as BoostsTabItem;
			if (itr != null && itr != item && itr.isOpen)
			{
				itr.Close();
				break;
			}
		}

		if (item.isClosed)
		{
			item.Open();
		}
		else if (item.isOpen)
		{
			item.Close();
		}
	}

	private void OnStateChanged(BoostsTabItem item, BoostsTabItem.State fromState, BoostsTabItem.State toState)
	{
		// Global input is blocked while the item whose state changed is opening or closing, and
		// restored for any other state.
		if (item.isOpening || item.isClosing)
		{
			MyInput.instance.inputDisabled = true;
		}
		else
		{
			MyInput.instance.inputDisabled = false;
		}
	}

	private void OnBuyButtonPressed(BoostsTabItem boostsTabItem)
	{
		ConfigData_Shop_Category cat = boostsTabItem.shopDataCategory;
		ConfigData_Shop_Item item = boostsTabItem.shopDataItem;

		// Any successful special purchase grants one NutDoubler whatever the item, then saves and
		// refreshes.
		if (cat.id == ShopCategoryId.BoostsSpecial)
		{
			Action<bool> onIAPProcessed = (bool result) =>
			{
				if (result)
				{
					BoostsManager.instance.IncreaseCount(BoostType.NutDoubler, 1);
					PersistentData.instance.Save();
					Refresh();
				}
				if (onIAP != null)
				{
					onIAP(cat, item, result);
				}
			};

			IAP.Product iapProduct = ShopIAP.instance.FindProduct(item.product);
			if (iapProduct != null)
			{
				IAPHelper.PurchaseAndShowPopup(iapProduct, onIAPProcessed, null);
			}
		}
		else if (cat.id == ShopCategoryId.SingleUse)
		{
			// The item id must name a BoostType, and its cost is charged in nuts.
			BoostType boostType = item.id.ParseEnum<BoostType>(true);
			int cost = item.cost;

			Action giveItem = () =>
			{
				BoostsManager.instance.IncreaseCount(boostType, 1);
				PersistentData.instance.Save();
				Refresh();
				if (onBuySingleUseItem != null)
				{
					onBuySingleUseItem(boostType, CurrencyType.Nuts, cost);
				}
				// kind of hacky special case
				if (boostType == BoostType.MysteryBox)
				{
					// A mystery box opens its reward popup at once, then the tab refreshes again.
					MysteryBoxReward.instance.Show();
					Refresh();
				}
			};

			// Has enough nuts
			if (Currency.instance.nuts >= cost)
			{
				// Decrease nuts
				Currency.instance.DecreaseBy(CurrencyType.Nuts, cost);

				giveItem();
			}
			// Not enough nuts
			else
			{
				CallToAction(cost, () => giveItem());
			}
		}
		else if (cat.id == ShopCategoryId.Powerups)
		{
			PowerupType powerupType = item.id.ParseEnum<PowerupType>(true);
			// The price is that of the next level. nextlevel.Value is read both here and in
			// giveItem, so the level set is the one priced.
			int? nextlevel = PowerupManager.instance.GetNextLevel(powerupType);
			int cost = Powerups.instance.GetPowerup(powerupType).levels[nextlevel.Value].cost;

			Action giveItem = () =>
			{
				PowerupManager.instance.SetLevel(powerupType, nextlevel.Value);
				PersistentData.instance.Save();
				Refresh();
				if (onBuyPowerupItem != null)
				{
					onBuyPowerupItem(powerupType, CurrencyType.Nuts, cost);
				}
			};

			// Has enough nuts
			if (Currency.instance.nuts >= cost)
			{
				Currency.instance.DecreaseBy(CurrencyType.Nuts, cost);
				giveItem();
			}
			// Not enough nuts
			else
			{
				CallToAction(cost, () => giveItem());
			}
		}
	}

    #endregion

    #region Factory

    private BoostsTabHeading CreateHeading(ConfigData_Shop_Category shopDataCategory)
	{
		// Clones sit at the origin until RepositionElements sets their real y. The name carries
		// the ids for the scene hierarchy.
		BoostsTabHeading element = headingToClone.Clone(elementsParent, new Vector3(0f, 0f, 0f));
		element.shopDataCategory = shopDataCategory;
		element.name = string.Format("Heading {0}", shopDataCategory.id);
		return element;
	}

	private BoostsTabItem CreateItem(ConfigData_Shop_Category shopDataCategory, ConfigData_Shop_Item shopDataItem)
	{
		BoostsTabItem element = itemToClone.Clone(elementsParent, new Vector3(0f, 0f, 0f));
		element.shopDataCategory = shopDataCategory;
		element.shopDataItem = shopDataItem;
		element.name = string.Format("Item {0}-{1}", shopDataCategory.id, shopDataItem.id);
		return element;
	}

    /// <summary>
    /// Uses the shared popup; Ok starts the nut top-up, any other result cancels.
    /// </summary>
    private void CallToAction(int cost, Action onSuccess)
	{
		// The popup is a shared singleton, so its texts are overwritten on each call before it is
		// shown.
		Popup.instance.titleText.text = Text.Get("not_enough_nuts");
		Popup.instance.mainText.text = Text.Get("get_more_nuts");
		Popup.instance.titleText.ApplyChanges();
		Popup.instance.mainText.ApplyChanges();

		// Buy them behind
		Action<PopupResult> onPopupResult = (PopupResult popupResult) =>
		{
			if (popupResult == PopupResult.Ok)
			{
				// onSuccess runs only when the top-up result is Success; other results leave the
				// purchase undone.
				IAPHelper.CallToAction(CurrencyType.Nuts, cost, (IAPHelper.CallToActionResult callToActionResult) =>
				{
					if (callToActionResult == IAPHelper.CallToActionResult.Success)
					{
						onSuccess();
					}
				});
			}
		};
		Popup.instance.Show(PopupButtonConfig.TwoButtons, onPopupResult);
	}

    #endregion

    #region Dev

    [ContextMenu("Refresh")]
	private void DevRefresh()
	{
		Refresh();
	}

    #endregion
}
