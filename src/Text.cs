using System.Collections.Generic;

/// <summary>
/// The text table, data entry "text": one "id=value" a line, "\n" for a line break. An unknown id
/// gives the id itself.
/// </summary>
public static class Text
{
	private static Dictionary<string, string> _table;
	private static Data _data;

	public static string Get(string id)
	{
		string s;
		return GetTable().TryGetValue(id, out s) ? s : id;
	}

	/// <summary>
	/// Formats only when there are arguments, so braces in plain texts are safe.
	/// </summary>
	public static string Get(string id, params object[] args)
	{
		string s = Get(id);
		return args == null || args.Length == 0 ? s : string.Format(s, args);
	}

	private static Dictionary<string, string> GetTable()
	{
		if (_table == null || !ReferenceEquals(_data, Data.instance))
		{
			_data = Data.instance;
			_table = new Dictionary<string, string>();
			string text = _data != null ? _data.GetText("text") : null;
			foreach (string line in (text ?? string.Empty).Split('\n'))
			{
				int i = line.IndexOf('=');
				if (i > 0)
				{
					_table[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
				}
			}
		}
		return _table;
	}
}
