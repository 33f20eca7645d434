using System;
using System.Xml.Serialization;

/// <summary>
/// Has no Init of its own, so the base does nothing for it.
/// </summary>
[Serializable]
public class ConfigData_SaveMe : ConfigData
{
	[XmlAttribute("unlimited")]
	public bool unlimited;

	/// <summary>
	/// Null when the XML has no costs element.
	/// </summary>
	[XmlArray("costs")]
	public int[] costs;
}
