/*
 * Answers lookups into Config.shop: categories by id with their item lists, items within a
 * category by case-insensitive id, and IAP items by exact product id, from either all IAP items or
 * only the non-consumable list. GetNumAffordableBoosts combines these lookups with Currency,
 * PowerupManager and Powerups to count what the nut balance can buy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lookups into the config's shop.
/// </summary>
public class Shop : MonoBehaviour
{
	private static Shop _instance;
	public static Shop instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
	}

	public ConfigData_Shop_Category GetCategory(ShopCategoryId id)
	{
		return Config.shop.categoryList.Find(category => category.id == id);
	}

	public List<ConfigData_Shop_Item> GetCategoryItems(ShopCategoryId id)
	{
		// If the config has no category with this id, GetCategory returns null and this line
		// throws, and so does FindCategoryItemWithId.
		return GetCategory(id).itemList;
	}

	public ConfigData_Shop_Item FindCategoryItemWithId(ShopCategoryId categoryId, string id)
	{
		return GetCategoryItems(categoryId).Find(item => item.id.IsSameAs(id));
	}

	public ConfigData_Shop_Item FindIAPItemWithProductId(string productId)
	{
		return Config.shop.iapItems.Find(item => item.product == productId);
	}

	public ConfigData_Shop_Item FindRestorableIAPItemWithProductId(string productId)
	{
		return Config.shop.nonConsumableIapItems.Find(item => item.product == productId);
	}

	public List<ConfigData_Shop_Item> GetRestorableIAPItems()
	{
		return Config.shop.nonConsumableIapItems;
	}

	/// <summary>
	/// Single-use boosts and next powerup levels whose nut cost the balance covers.
	/// </summary>
	public int GetNumAffordableBoosts()
	{
		int nuts = Currency.instance.nuts;
		int n = GetCategoryItems(ShopCategoryId.SingleUse).FindAll(item => item.cost <= nuts).Count;
		foreach (ConfigData_Shop_Item item in GetCategoryItems(ShopCategoryId.Powerups))
		{
			PowerupType type = item.id.ParseEnum<PowerupType>(true);
			int? next = PowerupManager.instance.GetNextLevel(type);
			// With 500 nuts and single-use items costing 200 and 600, n starts at 1. A powerup
			// whose next level costs 400 adds one more, giving 2.
			if (next.HasValue && Powerups.instance.GetPowerup(type).levels[next.Value].cost <= nuts)
			{
				n++;
			}
		}
		return n;
	}
}
