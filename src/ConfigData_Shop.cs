/*
 * Shop settings in which categories read from XML each hold items. Init names each category and
 * item and links items back to their category. It then builds three flat lists: every item in
 * category order, the in-app purchase items among them, and the in-app items not marked
 * consumable. All three lists are rebuilt on each Init call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine;

[Serializable]
public class ConfigData_Shop : ConfigData
{
	[XmlArray("categoryList")]
	[XmlArrayItem("category")]
	public List<ConfigData_Shop_Category> categoryList = new List<ConfigData_Shop_Category>();
	
	/// <summary>
	/// These derived lists are built by Init and stay null until it runs.
	/// </summary>
	public List<ConfigData_Shop_Item> items;
	public List<ConfigData_Shop_Item> iapItems;
	public List<ConfigData_Shop_Item> nonConsumableIapItems;

	public override void Init()
	{
		items = new List<ConfigData_Shop_Item>();
		foreach (ConfigData_Shop_Category category in categoryList) {
			category.Init();
			items.AddRange(category.itemList);
		}
		
		// The filters keep item order. For example, items A (iap), B, and C (iap,
		// consumable=false) give iapItems [A, C] and nonConsumableIapItems [C], since consumable
		// defaults to true.
		iapItems = items.Where(item => item.iap).ToList();
		nonConsumableIapItems = iapItems.Where(item => !item.consumable).ToList();
	}
}

[Serializable]
public class ConfigData_Shop_Category
{
	[HideInInspector]
	public string name;

	[XmlAttribute("id")]
	public ShopCategoryId id;

	[XmlAttribute("title")]
	public string title;

	[XmlArray("itemList")]
	[XmlArrayItem("item")]
	public List<ConfigData_Shop_Item> itemList = new List<ConfigData_Shop_Item>();

	public void Init()
	{
		name = id.ToString();
		foreach (ConfigData_Shop_Item item in itemList) {
			item.Init(this);
		}
	}
}

[Serializable]
public class ConfigData_Shop_Item
{
	[HideInInspector]
	public string name;

	[XmlAttribute("id")]
	public string id;

	[XmlAttribute("iap")]
	public bool iap = false;
	
	[XmlAttribute("iapTier")]
	public int iapTier;

	[XmlAttribute("product")]
	public string product;

	[XmlAttribute("title")]
	public string title;

	[XmlAttribute("desc")]
	public string desc;
	
	[XmlAttribute("quantity")]
	public int quantity;

	[XmlAttribute("bestBuy")]
	public bool bestBuy;

	[XmlAttribute("cost")]
	public int cost;

	[XmlAttribute("icon")]
	public string icon;

	public ConfigData_Shop_Category category;
	
	[XmlAttribute("consumable")]
	public bool consumable = true;

	/// <summary>
	/// name prefers id and falls back to product; if both are null or empty, name is left as it
	/// was.
	/// </summary>
	public void Init(ConfigData_Shop_Category category)
	{
		if (!string.IsNullOrEmpty(id)) {
			name = id.ToString();
		}
		else if (!string.IsNullOrEmpty(product)) {
			name = product.ToString();
		}
		this.category = category;
	}
}
