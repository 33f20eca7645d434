/*
 * An abstract base for config sections, with an Init hook that does nothing unless a section
 * overrides it.
 */
using System.Xml.Serialization;

public abstract class ConfigData
{
	public virtual void Init()
	{
	}
}
