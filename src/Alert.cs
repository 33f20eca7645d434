/*
 * Singleton that shows a native Android alert via EtceteraAndroid; ShowInfo fills the message with
 * string.Format before showing it with an OK button.
 */
using UnityEngine;

public class Alert : MonoBehaviour
{
	#region Static Variables
	static Alert s_instance;
	#endregion

	#region Accessors
	public static Alert instance { get { return s_instance; } }
	#endregion

	#region Unity Methods
	void Awake()
	{
		s_instance = this;
	}
	#endregion

	#region Member Methods
	public void Show(string title, string message, string button)
	{
		EtceteraAndroid.showAlert(title, message, button);
	}

	public void ShowInfo(string title, string message, params object[] args)
	{
		message = string.Format(message, args);
		Show(title, message, "OK");
	}
	#endregion
}
