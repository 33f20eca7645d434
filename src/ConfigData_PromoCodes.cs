/*
 * Promo code settings read from XML, where each code can grant nuts, spanners, shields, plus5
 * items and a helmet, along with a message. Init lowercases every code and parses a non-empty
 * helmet string into a driver id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ConfigData_PromoCodes : ConfigData
{
	[XmlArray("promoCodeList")]
	[XmlArrayItem("promoCode")]
	public List<ConfigData_PromoCodes_PromoCode> promoCodeList = new List<ConfigData_PromoCodes_PromoCode>();

	public override void Init()
	{
		foreach (ConfigData_PromoCodes_PromoCode promoCodeObj in promoCodeList) {
			promoCodeObj.Init();
		}
	}
}

[Serializable]
public class ConfigData_PromoCodes_PromoCode
{
	[XmlAttribute("code")]
	public string code;

	[XmlAttribute("helmet")]
	public string helmet;

	[XmlAttribute("nutQty")]
	public int nutQty;

	[XmlAttribute("spannerQty")]
	public int spannerQty;

	[XmlAttribute("shieldQty")]
	public int shieldQty;

	[XmlAttribute("plus5Qty")]
	public int plus5Qty;

	[XmlAttribute("message")]
	public string message;
	
	public PlayerCarDriverId driverId;

	/// <summary>
	/// code must be present, because a missing attribute leaves it null and ToLower then throws.
	/// Without a helmet, driverId keeps its default value.
	/// </summary>
	public void Init()
	{
		code = code.ToLower();
		if (!string.IsNullOrEmpty(helmet)) {
			driverId = helmet.ParseEnum<PlayerCarDriverId>(true);
		}
	}
}
