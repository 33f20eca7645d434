/*
 * Wraps a Prime31 Facebook graph request in a coroutine. The callback maps a null string with a
 * non-null result object to Success and anything else to Failure, passing the string along. The
 * coroutine yields every frame until that callback has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public static class FacebookHelper
{
	public enum GraphRequestResult
	{
		Success,
		Failure,
		Error,
	}


	public static IEnumerator GraphRequest(string request, Prime31.HTTPVerb requestType, Dictionary<string, object> parameters, System.Action<GraphRequestResult, string, object> completionAction)
	{
		var actionDone = false;
		System.Action<string, object> action = (s, o) =>
		{
			// On Failure the object is passed as null even if one arrived.
			if (s == null && o != null)
				completionAction(GraphRequestResult.Success, s, o);
			else
				completionAction(GraphRequestResult.Failure, s, null);
			actionDone = true;
		};

		var verb = requestType;
		if (parameters == null)
			Facebook.instance.graphRequest(request, verb, action);
		else
			Facebook.instance.graphRequest(request, verb, parameters, action);

		var flag = true;
		if (flag == true)
		{
			while (!actionDone)
				yield return null;
		}
		else
			completionAction(GraphRequestResult.Error, string.Empty, null);
	}
}
