// Stand-in for the Prime31 Etcetera plug-in (Android): records what it was asked; a test answers prompts.
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
    public static readonly List<string> webViewUrls = new();
    public static readonly List<string[]> alerts = new(); // title, message, button
    public static readonly List<string[]> prompts = new(); // title, message, hint, text, positive, negative

    /// <summary>
    /// Only records the URL; no web view opens, unlike the plug-in, which shows the page inside the
    /// app.
    /// </summary>
    public static void showWebView(string url) { webViewUrls.Add(url); }

    public static void showAlert(string title, string message, string positiveButton)
    {
        alerts.Add(new[] { title, message, positiveButton });
    }

    public static void showAlertPrompt(string title, string message, string promptHintText, string promptText, string positiveButton, string negativeButton)
    {
        prompts.Add(new[] { title, message, promptHintText, promptText, positiveButton, negativeButton });
    }

    public static void hideProgressDialog() { }

    public static void AnswerPrompt(string text) { EtceteraAndroidManager.promptFinishedWithTextEvent?.Invoke(text); }

    public static void CancelPrompt() { EtceteraAndroidManager.promptCancelledEvent?.Invoke(); }

    public static void Reset()
    {
        webViewUrls.Clear();
        alerts.Clear();
        prompts.Clear();
        Prime31.StandIn.ClearEvents(typeof(EtceteraAndroidManager));
    }
}

public static class EtceteraAndroidManager
{
    public static Action<string> promptFinishedWithTextEvent;
    public static Action promptCancelledEvent;
}
