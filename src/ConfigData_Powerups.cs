/*
 * Powerup settings in which each powerup names a type and carries a list of levels. Each level has
 * duration, reward, cost and description attributes. Init only sets each powerup's name to the
 * enum name of its type; the levels are used as deserialized.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class ConfigData_Powerups : ConfigData
{
	[XmlArray("powerupList")]
	[XmlArrayItem("powerup")]
	public List<ConfigData_Powerups_Powerup> powerupList = new List<ConfigData_Powerups_Powerup>();

	public override void Init()
	{
		foreach (ConfigData_Powerups_Powerup powerup in powerupList) {
			powerup.Init();
		}
	}
}

[Serializable]
public class ConfigData_Powerups_Powerup
{
	[HideInInspector]
	public string name;

	[XmlAttribute("type")]
	public PowerupType type;

	/// <summary>
	/// Levels keep the order of the level elements in the XML.
	/// </summary>
	[XmlArray("levels")]
	[XmlArrayItem("level")]
	public List<ConfigData_Powerups_Level> levels = new List<ConfigData_Powerups_Level>();
	
	public void Init()
	{
		name = type.ToString();
	}
}

[Serializable]
public class ConfigData_Powerups_Level
{
	[XmlAttribute("duration")]
	public int duration;

	[XmlAttribute("reward")]
	public int reward;

	[XmlAttribute("cost")]
	public int cost;
	
	[XmlAttribute("desc")]
	public string desc;
}
