using System;
using UnityEngine;

/// <summary>
/// Receives the messages the native side sends to this object and raises them again.
/// </summary>
public class NativeMessageHandler : MonoBehaviour
{
	public static Action<string> onMessage;

	void OnMessage(string message)
	{
		if (onMessage != null)
		{
			onMessage(message);
		}
	}
}
