/*
 * Promotion settings: a nut doubler flag and an int array from nutDoublerGames, which stays null
 * when that element is absent.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class ConfigData_Promotions : ConfigData
{
	[XmlAttribute("promoteNutDoubler")]
	public bool promoteNutDoubler = false;
	
	[XmlArray("nutDoublerGames")]
	public int[] nutDoublerGames = null;
	
	public override void Init()
	{
	}
}
