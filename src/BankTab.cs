/*
 * Builds the bank tab. Start clones one button and price overlay per shop item for three
 * categories (special, nuts, spanners), stacks each category in its own column, and records every
 * clone in a list. Pressing a button starts an in-app purchase. Its callback grants currency,
 * turns ads off or logs an event, then refreshes and saves. Refresh locks the remove-ads entry
 * once ads are off. Buttons are disabled while the camera scroller is dragged and while store
 * products are unavailable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BankTab : UITab
{
	/// <summary>
	/// Ties a cloned button to its overlay and shop item, so later passes can find an entry by item
	/// id and change its lock or labels.
	/// </summary>
	private class Element
	{
		public Button button;
		public BankButtonOverlay overlay;
		public ConfigData_Shop_Item item;
	}

	/// <summary>
	/// Raised from each purchase callback started on this tab, carrying success or failure.
	/// </summary>
	public static Action<ConfigData_Shop_Category, ConfigData_Shop_Item, bool> onIAP; // category, item, success

    #region Inspector

    public BankButtonOverlay bankButtonOverlay;
	public Button specialButton;
	public Button nutsButton;
	public Button spannersButton;
	public Transform specialRoot;
	public Transform nutsRoot;
	public Transform spannersRoot;
	public SpriteMeshGlyphExt specialHeadingText;
	public SpriteMeshGlyphExt nutsHeadingText;
	public SpriteMeshGlyphExt spannersHeadingText;

    #endregion

	#region Fields

	/// <summary>
	/// Holds one entry per item across all three categories, in build order, and is filled only in
	/// Start.
	/// </summary>
	private List<Element> _elements;
	/// <summary>
	/// Holds the last value pushed to the buttons. It starts false, so disabling with false before
	/// any true is a no-op.
	/// </summary>
	private bool _elementsDisabled;

	#endregion

	#region Monobehaviour

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		_elements = new List<Element>(16);

		float yPos = 0f;
		// Rows are 240 units apart and run downward from each column root, so items sit at y = 0,
		// -240, -480 and so on.
		float yInc = 240f;
		Button button;
		BankButtonOverlay bankButtonOverlay;
		Element e;

		// Special
		ShopCategoryId cid = ShopCategoryId.BankSpecial;
		ConfigData_Shop_Category cat = Shop.instance.GetCategory(cid);
		List<ConfigData_Shop_Item> items = Shop.instance.GetCategoryItems(cid);
		specialHeadingText.text = Text.Get(cat.title);
		specialHeadingText.ApplyChanges();
		foreach (ConfigData_Shop_Item item in items)
		{
			// Button
			button = specialButton.Clone(specialRoot, new Vector3(0f, yPos, 0f));
			// Copies are captured because cat is reassigned by the later sections; capturing it
			// directly would make every button report the last category read.
			ConfigData_Shop_Category temp1 = cat;
			ConfigData_Shop_Item temp2 = item;
			button.onTouchEnded += (a, b) => OnButton(temp1, temp2);

			// Clone overlay
			bankButtonOverlay = this.bankButtonOverlay.Clone(button.transform, new Vector3(0f, 0f, -1f));
			bankButtonOverlay.shopDataCategory = cat;
			bankButtonOverlay.shopDataItem = item;

			e = new Element();
			e.button = button;
			e.overlay = bankButtonOverlay;
			e.item = item;
			_elements.Add(e);

			yPos -= yInc;
		}

		// Nuts
		nutsRoot.SetLocalPositionY(specialRoot.localPosition.y - ((items.Count * yInc) + 50f));
		yPos = 0f;
		cid = ShopCategoryId.Nuts;
		cat = Shop.instance.GetCategory(cid);
		items = Shop.instance.GetCategoryItems(cid);
		nutsHeadingText.text = Text.Get(cat.title);
		nutsHeadingText.ApplyChanges();
		foreach (ConfigData_Shop_Item item in items)
		{
			// Button
			button = nutsButton.Clone(nutsRoot, new Vector3(0f, yPos, 0f));
			ConfigData_Shop_Category temp1 = cat;
			ConfigData_Shop_Item temp2 = item;
			button.onTouchEnded += (a, b) => OnButton(temp1, temp2);

			// Clone overlay
			bankButtonOverlay = this.bankButtonOverlay.Clone(button.transform, new Vector3(0f, 0f, -1f));
			bankButtonOverlay.shopDataCategory = cat;
			bankButtonOverlay.shopDataItem = item;

			e = new Element();
			e.button = button;
			e.overlay = bankButtonOverlay;
			e.item = item;
			_elements.Add(e);

			yPos -= yInc;
		}

		// Spanners
		spannersRoot.SetLocalPositionY(nutsRoot.localPosition.y - ((items.Count * yInc) + 50f));
		yPos = 0f;
		cid = ShopCategoryId.Spanners;
		cat = Shop.instance.GetCategory(cid);
		items = Shop.instance.GetCategoryItems(cid);
		spannersHeadingText.text = Text.Get(cat.title);
		spannersHeadingText.ApplyChanges();
		foreach (ConfigData_Shop_Item item in items)
		{
			// Button
			button = spannersButton.Clone(spannersRoot, new Vector3(0f, yPos, 0f));
			ConfigData_Shop_Category temp1 = cat;
			ConfigData_Shop_Item temp2 = item;
			button.onTouchEnded += (a, b) => OnButton(temp1, temp2);

			// Clone overlay
			bankButtonOverlay = this.bankButtonOverlay.Clone(button.transform, new Vector3(0f, 0f, -1f));
			bankButtonOverlay.shopDataCategory = cat;
			bankButtonOverlay.shopDataItem = item;

			e = new Element();
			e.button = button;
			e.overlay = bankButtonOverlay;
			e.item = item;
			_elements.Add(e);

			yPos -= yInc;
		}

		// After the last loop, yPos is minus the spanners item count times 240. For example, a
		// root at -2000 with 4 items gives a scroll limit of -2000 - 960 + 800 = -2160.
		cameraScroller.min = spannersRoot.localPosition.y + yPos + 800f;

		// Dragging disables all unlocked buttons so the touch is not taken as a press. On release
		// they come back only if store products are available.
		cameraScroller.onTouchMoving += () => SetElementsDisabled(true);
		cameraScroller.onTouchFinished += () => SetElementsDisabled(!ShopIAP.instance.productsAvailable);

		// OnDestroy removes this static subscription so the event stops calling into a destroyed
		// tab.
		ShopIAP.onStateChanged += OnShopIAPStateChanged;

		// Just to reduce runtime clutter with inactive "master" clone UI objects
		Destroy(this.bankButtonOverlay.gameObject);
		this.bankButtonOverlay = null;
		Destroy(specialButton.gameObject);
		this.specialButton = null;
		Destroy(nutsButton.gameObject);
		this.nutsButton = null;
		Destroy(spannersButton.gameObject);
		this.spannersButton = null;
	}

	private void OnDestroy()
	{
		ShopIAP.onStateChanged -= OnShopIAPStateChanged;
	}

	public override void Show()
	{
		base.Show();

		Refresh();

		// if the IAP is not yet available then info prices set to "..."
		// and this disables all the buttons
		// when they become available will need to enable the buttons
		SetElementsDisabled(!ShopIAP.instance.productsAvailable);
	}

    #endregion

    #region Implementation

	public override void Refresh()
	{
		base.Refresh();

		// Only the entry whose item id matches RemoveAds is updated; with no such item, Refresh
		// does nothing more.
		Element e = _elements.FindFirstOrDefault(element => element.item.id.IsSameAs("RemoveAds"));
		if (e == null)
		{
			return;
		}
		if (PersistentData.misc.adsEnabled)
		{
			e.button.isLocked = false;
			e.overlay.itemLabel.SetColor(Color.white);
			e.overlay.costLabel.visible = true;
		}
		else
		{
			// When ads are already off, the entry is locked, greyed and its price hidden.
			// SetElementsDisabled skips locked buttons, so it keeps this state.
			e.button.isLocked = true;
			e.overlay.itemLabel.SetColor(Color.gray);
			e.overlay.costLabel.visible = false;
		}
	}

	private void SetElementsDisabled(bool disabled)
	{
		// The loop is skipped when the state is unchanged, and locked buttons are left alone in
		// both directions.
		if (_elementsDisabled != disabled)
		{
			for (int i = 0; i < _elements.Count; i++)
			{
				Element e = _elements[i];
				if (!e.button.isLocked)
				{
					e.button.isDisabled = disabled;
				}
			}

            _elementsDisabled = disabled;
		}
	}

    #endregion

    #region Event Handlers

	private void OnShopIAPStateChanged(ShopIAPCacheState state)
	{
		if (state == ShopIAPCacheState.ProductsAvailable)
		{
			Refresh();
		}
	}

    private void OnButton(ConfigData_Shop_Category category, ConfigData_Shop_Item item)
	{
		ShopCategoryId cid = category.id;

		// Items not flagged iap do nothing. For iap items, nothing happens either when the store
		// has no product for item.product.
		if (item.iap)
		{
			Action<bool> onIAPProcessed = (bool result) =>
			{
				// On success, nuts or spanners grow by item.quantity or the special item takes
				// effect, then the tab refreshes and data is saved. onIAP fires for success and
				// failure alike.
				if (result)
				{
					if (cid == ShopCategoryId.Nuts)
					{
						Currency.instance.IncreaseBy(CurrencyType.Nuts, item.quantity);
					}
					else if (cid == ShopCategoryId.Spanners)
					{
						Currency.instance.IncreaseBy(CurrencyType.Spanners, item.quantity);
					}
					else if (cid == ShopCategoryId.BankSpecial)
					{
						if (item.id.IsSameAs("RemoveAds"))
						{
							PersistentData.misc.adsEnabled = false;
						}
						else if (item.id.IsSameAs("FreeStuff"))
						{
							Analytics.instance.GetFreeStuffOpened();
						}
					}
					Refresh();
					PersistentData.instance.Save();
				}
				if (onIAP != null)
				{
					onIAP(category, item, result);
				}
			};

			string productId = item.product;
			IAP.Product iapProduct = ShopIAP.instance.FindProduct(productId);
			if (iapProduct != null)
			{
				IAPHelper.PurchaseAndShowPopup(iapProduct, onIAPProcessed, null);
			}
		}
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
