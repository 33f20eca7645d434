/*
 * Garage settings read from XML as two lists, cars and drivers, that share one item type. Init
 * tags each item with its kind and parses its id string into the matching id enum. It then appends
 * both lists to items, cars first. Init appends rather than rebuilds, so it should run only once
 * per loaded config; a second call would add every item again.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ConfigData_Garage : ConfigData
{
	[XmlArray("carList")]
	[XmlArrayItem("item")]
	public List<ConfigData_Garage_Item> carList = new List<ConfigData_Garage_Item>();
	
	[XmlArray("driverList")]
	[XmlArrayItem("item")]
	public List<ConfigData_Garage_Item> driverList = new List<ConfigData_Garage_Item>();
	
	public List<ConfigData_Garage_Item> items = new List<ConfigData_Garage_Item>();

	public override void Init()
	{
		foreach (ConfigData_Garage_Item item in carList) {
			item.Init(GarageItemType.Car);
		}
		foreach (ConfigData_Garage_Item item in driverList) {
			item.Init(GarageItemType.Driver);
		}
		
		items.AddRange(carList);
		items.AddRange(driverList);
	}
}

[Serializable]
public class ConfigData_Garage_Item
{
	[XmlAttribute("id")]
	public string id;
	
	[XmlAttribute("comingSoon")]
	public bool comingSoon;
	
	[XmlAttribute("title")]
	public string title;
	
	[XmlAttribute("nuts")]
	public int nuts;
	
	[XmlAttribute("promo")]
	public bool promo;
	
	[XmlAttribute("url")]
	public string url;
	
	[XmlAttribute("multiplier")]
	public bool multiplier;
	
	/// <summary>
	/// These are not set from XML attributes. Init fills type and then, depending on it, either
	/// carId or driverId; the other one stays at its default.
	/// </summary>
	public GarageItemType type;
	public PlayerCarId carId;
	public PlayerCarDriverId driverId;
	
	public void Init(GarageItemType type)
	{
		this.type = type;
		
		if (type == GarageItemType.Car) {
			carId = id.ParseEnum<PlayerCarId>(true);
		}
		else if (type == GarageItemType.Driver) {
			driverId = id.ParseEnum<PlayerCarDriverId>(true);
		}
	}
}
