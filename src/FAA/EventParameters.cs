/*
 * String-to-string event parameters with a readable ToString and an int overload of Add.
 */
using System.Collections.Generic;

namespace FAA {
public class EventParameters : Dictionary<string, string>
{
	public EventParameters ()
	{
	}

	public override string ToString ()
	{
		string s = "[FAA.EventParameters";
		foreach (KeyValuePair<string, string> kvp in this)
		{
			s += string.Format (" \"{0}\"->\"{1}\" ", kvp.Key, kvp.Value);
		}
		s += "]";
		return s;
	}

	public void Add (string key, int val)
	{
		// Stores the int as its ToString text; a duplicate key throws, as Dictionary Add does.
		Add (key, val.ToString ());
	}
}
}
