/*
 * A singleton that records every Unity log message in memory with its stack trace, type and local
 * time, and can render the records as an HTML page. Awake registers the log callback. Show, run
 * from the component context menu, writes logs.html under the persistent data path and opens it in
 * an Android web view. Clear empties the list. Rows are styled by type: errors red, warnings
 * yellow, and every other type green on black.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class Logs : MySingletonMonoBehaviour<Logs>
{
	List<LogRecord> logList;


	protected override void Awake()
	{
		base.Awake();

		Init();
	}


	private void Init()
	{
		// 1024 is only the initial capacity; the list grows without limit until Clear is called.
		logList = new List<LogRecord>(1024);

		Application.RegisterLogCallback(LogHandler);
	}


	void LogHandler(string logString, string stackTrace, LogType logType)
	{
		var log = new LogRecord();
		log.logString = logString;
		log.stackTrace = stackTrace;
		log.logType = logType;
		log.dateTime = System.DateTime.Now;
		Add(log);
	}


	void Add(LogRecord log)
	{
		logList.Add(log);
	}


	string CreateHTML()
	{
		var sb = new StringBuilder();

		sb.AppendLine("<!DOCTYPE HTML>");
		sb.AppendLine("<html>");

		sb.AppendLine("<head>");
		sb.AppendLine("<title>Logs</title>");
		sb.AppendLine("<style type=\"text/css\">#error{font-family:courier, \"courier new\", monospace;font-size:2.0em;color:#fff;background-color:#f00;}</style>");
		sb.AppendLine("<style type=\"text/css\">#warning{font-family:courier, \"courier new\", monospace;font-size:2.0em;color:#000;background-color:#ff0;}</style>");
		sb.AppendLine("<style type=\"text/css\">#info{font-family:courier, \"courier new\", monospace;font-size:2.0em;color:#0f0;background-color:#000;}</style>");
		sb.AppendLine("</head>");

		sb.AppendLine("<body bgcolor=\"#000000\">");

		sb.AppendLine("<table border=\"0\" align=\"center\" width=100%>");
		foreach (var log in logList)
		{
			// Exceptions, asserts and plain logs all use the info style, since only Warning and
			// Error are mapped.
			var id = "info";
			if (log.logType == LogType.Warning)
				id = "warning";
			if (log.logType == LogType.Error)
				id = "error";
			// Example row text: "14:03:07.045  message". The message is HTML-escaped and the stack
			// trace is not shown.
			var dateString = string.Format("{0}.{1:000}  {2}", log.dateTime.ToLongTimeString(), log.dateTime.Millisecond, System.Security.SecurityElement.Escape(log.logString));

			sb.AppendFormat("<tr>");
			sb.AppendFormat("<td align=\"left\">");
			sb.AppendFormat("<p id=\"{0}\">{1}</p>", id, dateString);
			sb.AppendFormat("</td>");
			sb.AppendFormat("</tr>");
			sb.AppendLine();
		}
		sb.AppendLine("</table>");

		sb.AppendLine("</body>");

		sb.AppendLine("</html>");

		return sb.ToString();
	}


	[ContextMenu("Show")]
	void Show()
	{
		// Logging is detached while the page is built and written, so messages raised during Show
		// are not recorded; the same handler is attached again afterwards.
		Application.RegisterLogCallback(null);

		var html = CreateHTML();
		var filename = string.Format("{0}/{1}", Application.persistentDataPath, "logs.html");
		var encoding = System.Text.Encoding.UTF8;
		File.WriteAllText(filename, html, encoding);

		EtceteraAndroid.showWebView(filename);

		Application.RegisterLogCallback(LogHandler);
	}
	
	
	[ContextMenu("Clear")]
	void Clear()
	{
		logList.Clear();
	}


	/// <summary>
	/// One record is appended per log message.
	/// </summary>
	struct LogRecord
	{
		public string logString;
		public string stackTrace;
		public LogType logType;
		public System.DateTime dateTime;
	}
}
