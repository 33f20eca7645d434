/*
 * Mystery box settings with two prize lists, regular and special, that use the same prize type
 * read from XML attributes. Init runs over both lists, so every prize in either list gets a name
 * copied from its type enum.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class ConfigData_MysteryBox : ConfigData
{
	[XmlArray("prizeList")]
	[XmlArrayItem("prize")]
	public List<ConfigData_MysteryBox_Prize> prizeList = new List<ConfigData_MysteryBox_Prize>();
	
	[XmlArray("specialPrizeList")]
	[XmlArrayItem("prize")]
	public List<ConfigData_MysteryBox_Prize> specialPrizeList = new List<ConfigData_MysteryBox_Prize>();

	public override void Init()
	{
		foreach (ConfigData_MysteryBox_Prize prize in prizeList) {
			prize.Init();
		}
		foreach (ConfigData_MysteryBox_Prize prize in specialPrizeList) {
			prize.Init();
		}
	}
}

[Serializable]
public class ConfigData_MysteryBox_Prize
{
	/// <summary>
	/// Init fills this with type.ToString(); it stays empty until Init runs.
	/// </summary>
	[HideInInspector]
	public string name;

	[XmlAttribute("type")]
	public MysteryBoxPrizeType type;

	[XmlAttribute("quantity")]
	public int quantity;

	[XmlAttribute("chance")]
	public int chance;

	[XmlAttribute("id")]
	public int id;

	public void Init()
	{
		name = type.ToString();
	}
}
