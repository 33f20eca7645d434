/*
 * Shows an Android text-entry prompt and reports its result. Show pushes a text-entry input layer,
 * stores a callback and opens the prompt with the stored title, message and default text. When the
 * prompt finishes or is cancelled, Finished pops the layer and passes the entered text, or null on
 * cancel, first to onFinished and then to the stored callback.
 */
using UnityEngine;

public class TextEntry : MonoBehaviour
{
	public System.Action<string> onFinished;


	string m_Title = string.Empty;
	string m_Message = string.Empty;
	string m_Text = string.Empty;

	System.Action<string> m_OnFinishedAction;


	public static TextEntry instance
	{
		get { return m_Instance; }
	}
	
	static TextEntry m_Instance;
	void Awake()
	{
		m_Instance = this;
	}
	
	
	
	
	public string title
	{
		set { m_Title = value; }
	}
	
	
	public string message
	{
		set { m_Message = value; }
	}
	
	
	public string text
	{
		set { m_Text = value; }
	}
	
	
	
	// Use this for initialization
	void Start()
	{
		// The component is enabled only while a prompt is open, and Finished disables it again.
		enabled = false;


		EtceteraAndroidManager.promptFinishedWithTextEvent += Done;
		EtceteraAndroidManager.promptCancelledEvent += Cancelled;
	}


	void OnDestroy()
	{
		EtceteraAndroidManager.promptFinishedWithTextEvent -= Done;
		EtceteraAndroidManager.promptCancelledEvent -= Cancelled;
	}
	
	
	
	void Done(string text = null)
	{
		Finished(text);
	}
	
	
	
	void Cancelled()
	{
		Finished(null);
	}
	
	
	
	void Finished(string text)
	{
		MyInput.instance.PopInputLayer();
		
		if (onFinished != null)
			onFinished(text);

		if (m_OnFinishedAction != null)
			m_OnFinishedAction(text);
		
		enabled = false;
	}
	
	
	
	public void Show(string title, string message, string text, System.Action<string> onFinishedAction = null)
	{
		this.title = title;
		this.message = message;
		this.text = text;

		Show(onFinishedAction);
	}


	public void Show(System.Action<string> onFinishedAction = null)
	{
		MyInput.instance.PushInputLayer(InputLayer.TextEntry);
		
		enabled = true;
		
		// Each Show replaces the previously stored callback.
		m_OnFinishedAction = onFinishedAction;
		
		EtceteraAndroid.showAlertPrompt(m_Title, m_Message, m_Text, string.Empty, "OK", "CANCEL");
	}
}
