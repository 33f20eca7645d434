/*
 * Mission settings: a list of mission sets read from missionSetList/missionSet elements, each
 * carrying only a skip cost. Init calls each set's Init, which has an empty body.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ConfigData_Missions : ConfigData
{
	[XmlArray("missionSetList")]
	[XmlArrayItem("missionSet")]
	public List<ConfigData_Missions_MissionSet> missionSetList = new List<ConfigData_Missions_MissionSet>();

	public override void Init()
	{
		foreach (ConfigData_Missions_MissionSet missionSet in missionSetList) {
			missionSet.Init();
		}
	}
}

[Serializable]
public class ConfigData_Missions_MissionSet
{
	[XmlAttribute("missionSkipCost")]
	public int missionSkipCost;

	public void Init()
	{
	}
}
