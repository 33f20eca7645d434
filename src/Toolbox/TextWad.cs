using System.Collections.Generic;

namespace Toolbox
{
	/// <summary>
	/// A wad bundles named texts in one file: a line "[name]" starts an entry, whose text is every
	/// following line up to the next such line.
	/// </summary>
	public static class TextWad
	{
		/// <summary>
		/// keys and into are not read; every entry goes into a new dictionary.
		/// </summary>
		public static Dictionary<string, string> ParseWad(string text, string[] keys, Dictionary<string, string> into)
		{
			var wad = new Dictionary<string, string>();
			string name = null;
			var lines = new List<string>();
			foreach (string raw in (text + "\n[]").Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				if (line.Length >= 2 && line[0] == '[' && line[line.Length - 1] == ']')
				{
					if (name != null)
					{
						wad[name] = string.Join("\n", lines).TrimEnd('\n');
					}
					name = line.Substring(1, line.Length - 2);
					lines.Clear();
				}
				else
				{
					lines.Add(line);
				}
			}
			return wad;
		}
	}
}
