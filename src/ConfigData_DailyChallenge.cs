/*
 * Daily challenge settings mapped from XML, where dayList holds day elements that each carry cogs,
 * prize and quantity attributes. There is no Init override, so the base no-op applies.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ConfigData_DailyChallenge : ConfigData
{
	[XmlArray("dayList")]
	[XmlArrayItem("day")]
	public List<ConfigData_DailyChallenge_Day> dayList = new List<ConfigData_DailyChallenge_Day>();
}

[Serializable]
public class ConfigData_DailyChallenge_Day
{
	[XmlAttribute("cogs")]
	public int cogs;

	[XmlAttribute("prize")]
	public DailyChallengePrize prize;

	[XmlAttribute("quantity")]
	public int quantity;
}
