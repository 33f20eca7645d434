using System;
using System.Collections;
using UnityEngine;

namespace Toolbox
{
	public static class Download
	{
		/// <summary>
		/// Calls back exactly once, with success when the request has no error, and hands the
		/// context back.
		/// </summary>
		public static void BeginDownload(string url, object context, Action<bool, WWW, object> onCompleted)
		{
			Coroutines.surrogate.StartCoroutine(DownloadCR(url, context, onCompleted));
		}

		private static IEnumerator DownloadCR(string url, object context, Action<bool, WWW, object> onCompleted)
		{
			var www = new WWW(url);
			yield return www;
			onCompleted(string.IsNullOrEmpty(www.error), www, context);
		}
	}
}
