/*
 * Weekly challenge settings: separate day, month, year, hour, minute and second attributes, plus a
 * list of weeks that each hold a helmets count. Nothing here combines or checks the date parts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ConfigData_WeeklyChallenge : ConfigData
{
	[XmlAttribute("day")]
	public int day;
	
	[XmlAttribute("month")]
	public int month;
	
	[XmlAttribute("year")]
	public int year;
	
	[XmlAttribute("hour")]
	public int hour;
	
	[XmlAttribute("minute")]
	public int minute;
	
	[XmlAttribute("second")]
	public int second;
	
	[XmlArray("weekList")]
	[XmlArrayItem("week")]
	public List<ConfigData_WeeklyChallenge_Week> weekList = new List<ConfigData_WeeklyChallenge_Week>();
}

[Serializable]
public class ConfigData_WeeklyChallenge_Week
{
	[XmlAttribute("helmets")]
	public int helmets;
}
