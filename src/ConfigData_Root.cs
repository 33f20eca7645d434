/*
 * The root of the XML config document, with each child element mapped to one section object. Every
 * section is created up front, so a missing element leaves an empty section instead of null. Init
 * should run once after deserializing; a second call would append the garage items again.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("root")]
public class ConfigData_Root : ConfigData
{
	[XmlElement("promotions")]
	public ConfigData_Promotions promotions = new ConfigData_Promotions();

	[XmlElement("promoCodes")]
	public ConfigData_PromoCodes promoCodes = new ConfigData_PromoCodes();

	[XmlElement("missions")]
	public ConfigData_Missions missions = new ConfigData_Missions();

	[XmlElement("mysteryBox")]
	public ConfigData_MysteryBox mysteryBox = new ConfigData_MysteryBox();
	
	[XmlElement("saveMe")]
	public ConfigData_SaveMe saveMe = new ConfigData_SaveMe();
	
	[XmlElement("dailyChallenge")]
	public ConfigData_DailyChallenge dailyChallenge = new ConfigData_DailyChallenge();
	
	[XmlElement("weeklyChallenge")]
	public ConfigData_WeeklyChallenge weeklyChallenge = new ConfigData_WeeklyChallenge();

	[XmlElement("garage")]
	public ConfigData_Garage garage = new ConfigData_Garage();
	
	[XmlElement("powerups")]
	public ConfigData_Powerups powerups = new ConfigData_Powerups();

	[XmlElement("shop")]
	public ConfigData_Shop shop = new ConfigData_Shop();
	
	[XmlElement("misc")]
	public ConfigData_Misc misc = new ConfigData_Misc();
	
	/// <summary>
	/// Runs Init on ten sections in field order. weeklyChallenge is skipped, and since it has no
	/// Init override of its own, only the base no-op would apply to it anyway.
	/// </summary>
	public override void Init()
	{
		
		promotions.Init();
		promoCodes.Init();
		missions.Init();
		mysteryBox.Init();
		saveMe.Init();
		dailyChallenge.Init();
		garage.Init();
		powerups.Init();
		shop.Init();
		misc.Init();
	}
}
