using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens mystery boxes: each draws a prize from the config by chance, grants it and shows it for a
/// moment. The object is active only while boxes are opening.
/// </summary>
public class MysteryBoxReward : MyMonoBehaviour
{
	private static MysteryBoxReward _instance;
	public static MysteryBoxReward instance { get { return _instance; } }

	public static Action<ConfigData_MysteryBox_Prize> onGiveReward;

	public SpriteMeshGlyphExt text;
	public float showTime = 1.5f;

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
	}

	void Start()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens one of the player's mystery box boosts.
	/// </summary>
	public void Show()
	{
		if (BoostsManager.instance.GetCount(BoostType.MysteryBox) > 0)
		{
			BoostsManager.instance.DecreaseCount(BoostType.MysteryBox, 1);
			Show(1, 0);
		}
	}

	/// <summary>
	/// Special boxes draw from the special prize list.
	/// </summary>
	public void Show(int numMysteryBoxes, int numSpecialMysteryBoxes)
	{
		gameObject.SetActive(true);
		StartCoroutine(ShowCR(numMysteryBoxes, numSpecialMysteryBoxes));
	}

	private IEnumerator ShowCR(int numMysteryBoxes, int numSpecialMysteryBoxes)
	{
		for (int i = 0; i < numMysteryBoxes + numSpecialMysteryBoxes; ++i)
		{
			ConfigData_MysteryBox_Prize prize = Draw(i < numMysteryBoxes ? Config.mysteryBox.prizeList : Config.mysteryBox.specialPrizeList);
			Give(prize);
			UIHelper.SetText(text, string.Format("+{0} {1}", prize.quantity, Text.Get(prize.name)));
			yield return StartCoroutine(Toolbox.Coroutines.WaitForSeconds(showTime, MyTime.DeltaTime));
		}
		PersistentData.instance.Save();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Each prize's chance is its weight against the sum of all.
	/// </summary>
	private static ConfigData_MysteryBox_Prize Draw(List<ConfigData_MysteryBox_Prize> prizes)
	{
		int total = 0;
		foreach (ConfigData_MysteryBox_Prize prize in prizes)
		{
			total += prize.chance;
		}
		int r = UnityEngine.Random.Range(0, total);
		foreach (ConfigData_MysteryBox_Prize prize in prizes)
		{
			r -= prize.chance;
			if (r < 0)
			{
				return prize;
			}
		}
		return prizes[prizes.Count - 1];
	}

	private static void Give(ConfigData_MysteryBox_Prize prize)
	{
		switch (prize.type)
		{
			case MysteryBoxPrizeType.Nuts:
				Currency.instance.IncreaseBy(CurrencyType.Nuts, prize.quantity);
				break;
			case MysteryBoxPrizeType.Spanners:
				Currency.instance.IncreaseBy(CurrencyType.Spanners, prize.quantity);
				break;
			case MysteryBoxPrizeType.IndestructableCar:
				BoostsManager.instance.IncreaseCount(BoostType.IndestructableCar, prize.quantity);
				break;
			case MysteryBoxPrizeType.MultiplierPlus5:
				BoostsManager.instance.IncreaseCount(BoostType.MultiplierPlus5, prize.quantity);
				break;
			case MysteryBoxPrizeType.Driver:
				Garage.instance.SetDriverOwned((PlayerCarDriverId)prize.id);
				break;
		}
		if (onGiveReward != null)
		{
			onGiveReward(prize);
		}
	}
}
