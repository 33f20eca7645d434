/*
 * Animates a boosts list row between its closed and open heights over openTime. Each step and each
 * state change is reported through static callbacks, so the list can restack its rows. The row
 * repaints its texts and Buy button when a move finishes and when the tab shows or refreshes.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A boosts list row that opens to show its description and buy button. It shows the price (nuts
/// for boosts, the next level's nuts for powerups, the store price for special items), how many
/// are owned or the level, and hides Buy once a powerup is at its last level.
/// </summary>
public class BoostsTabItem : BoostsTabElement
{
	public enum State
	{
		Closed,
		Opening,
		Open,
		Closing,
	}

	/// <summary>
	/// These callbacks are static, so one handler receives the events of every row.
	/// </summary>
	public static Action<BoostsTabItem> onTouched;
	public static Action<BoostsTabItem> onBuyButtonPressed;
	/// <summary>
	/// item, from, to.
	/// </summary>
	public static Action<BoostsTabItem, State, State> onStateChanged;
	public static Action<BoostsTabItem, float> onOpening;
	public static Action<BoostsTabItem, float> onClosing;

	public ConfigData_Shop_Category shopDataCategory;
	public ConfigData_Shop_Item shopDataItem;
	public Button button;
	public Button buyButton;
	public SpriteMeshGlyphExt titleText;
	public SpriteMeshGlyphExt descText;
	public SpriteMeshGlyphExt costText;
	public SpriteMeshGlyphExt countText;
	public float openHeight = 300f;
	public float openTime = 0.2f;

	private State _state = State.Closed;
	/// <summary>
	/// 0 when closed and 1 when open; GetHeight blends height and openHeight by this value.
	/// </summary>
	private float _openness;

	public bool isOpen { get { return _state == State.Open; } }
	public bool isClosed { get { return _state == State.Closed; } }
	public bool isOpening { get { return _state == State.Opening; } }
	public bool isClosing { get { return _state == State.Closing; } }

	public bool buttonsDisabled
	{
		set
		{
			button.isDisabled = value;
			buyButton.isDisabled = value;
		}
	}

	void Start()
	{
		button.onTouchEnded += (a, b) => { if (onTouched != null) onTouched(this); };
		buyButton.onTouchEnded += (a, b) => { if (onBuyButtonPressed != null) onBuyButtonPressed(this); };
		// Buy starts hidden; Paint shows it only for an open row that can still buy.
		buyButton.gameObject.SetActive(false);
	}

	public override float GetHeight()
	{
		// Example: a height of 100, an openHeight of 300 and an openness of 0.5 give 200.
		return Mathf.Lerp(height, openHeight, _openness);
	}

	public void Open()
	{
		// The move starts from the current openness, so a half-closed row reopens over the
		// remaining distance but still takes the full openTime.
		StartCoroutine(MoveCR(State.Opening, State.Open, 1f, onOpening));
	}

	public void Close()
	{
		// Buy hides as soon as closing begins, not when the move ends.
		buyButton.gameObject.SetActive(false);
		StartCoroutine(MoveCR(State.Closing, State.Closed, 0f, onClosing));
	}

	private IEnumerator MoveCR(State moving, State done, float to, Action<BoostsTabItem, float> onMoving)
	{
		SetState(moving);
		// Captured once, so each step lerps from the starting openness rather than from the value
		// as it changes.
		float from = _openness;
		// Waits for every step to run before setting the end state and repainting.
		yield return StartCoroutine(Toolbox.Coroutines.RepeatActionForDuration(openTime, t =>
		{
			_openness = Mathf.Lerp(from, to, t);
			if (onMoving != null)
			{
				onMoving(this, t);
			}
		}, MyTime.DeltaTime));
		SetState(done);
		Paint();
	}

	private void SetState(State state)
	{
		// The old state is kept so that listeners receive both ends of the change.
		State from = _state;
		_state = state;
		if (onStateChanged != null)
		{
			onStateChanged(this, from, state);
		}
	}

	private void Paint()
	{
		UIHelper.SetText(titleText, Text.Get(shopDataItem.title));
		UIHelper.SetText(descText, Text.Get(shopDataItem.desc));
		bool canBuy = true;
		switch (shopDataCategory.id)
		{
			case ShopCategoryId.SingleUse:
				UIHelper.SetText(costText, shopDataItem.cost.ToString());
				UIHelper.SetText(countText, BoostsManager.instance.GetCount(shopDataItem.id.ParseEnum<BoostType>(true)).ToString());
				break;
			case ShopCategoryId.Powerups:
				PowerupType type = shopDataItem.id.ParseEnum<PowerupType>(true);
				// No next level means the powerup is at its last level; the cost is then left
				// blank and Buy stays hidden.
				int? next = PowerupManager.instance.GetNextLevel(type);
				canBuy = next.HasValue;
				UIHelper.SetText(costText, canBuy ? Powerups.instance.GetPowerup(type).levels[next.Value].cost.ToString() : string.Empty);
				UIHelper.SetText(countText, PowerupManager.instance.GetLevel(type).ToString());
				break;
			default:
				// Shows the store price, or "..." until the product is found, next to the nut
				// doubler count.
				IAP.Product product = ShopIAP.instance.FindProduct(shopDataItem.product);
				UIHelper.SetText(costText, product != null ? product.formattedPrice : "...");
				UIHelper.SetText(countText, BoostsManager.instance.GetCount(BoostType.NutDoubler).ToString());
				break;
		}
		buyButton.gameObject.SetActive(isOpen && canBuy);
	}

	private void UITab_Message_Show()
	{
		Paint();
	}

	private void UITab_Message_Refresh()
	{
		Paint();
	}
}
