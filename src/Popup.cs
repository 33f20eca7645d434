/*
 * Shows a modal popup with one of three button layouts and reports the pressed button to a
 * callback. Show pushes a Popup input layer, freezes Time.timeScale and hooks the buttons. WaitCR
 * polls until a button or ForceClose sets _result, then unhooks them. onExit then restores the
 * time scale, pops the layer, hides the popup and passes that result to the callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class Popup : MyMonoBehaviour
{
	private static Popup _instance;
	public Button okButton;
	public Button backButton;
	public Button googlePlayLeaderboardsButton;
	public Button googlePlayAchievementsButton;
	public SpriteMeshGlyphExt titleText;
	public SpriteMeshGlyphExt mainText;
	public SpriteMeshGlyphExt miscText1;
	public SpriteMeshGlyphExt miscText2;
	public SpriteMeshAtlasExt nutIcon;
	public SpriteMeshAtlasExt spannerIcon;
	public SpriteMesh overlay;

	/// <summary>
	/// Null while the popup is open; the first value set ends WaitCR and becomes the result passed
	/// to onClosed.
	/// </summary>
	private PopupResult? _result = null;
	private float _defaultButtonX;

	public static Popup instance { get { return _instance; } }

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
	}

	private void Start()
	{
		// Keeps the OK button's inspector X so the two-button layout can restore it after the
		// one-button layout has centered it.
		_defaultButtonX = okButton.localPositionX;

		nutIcon.visible = false;
		spannerIcon.visible = false;
		miscText1.visible = false;
		miscText2.visible = false;

		gameObject.SetActive(false);
	}

	public void Show(PopupButtonConfig buttonConfig, Action<PopupResult> onClosed)
	{
		_result = null;
		gameObject.SetActive(true);
		okButton.gameObject.SetActive(false);
		backButton.gameObject.SetActive(false);
		googlePlayLeaderboardsButton.gameObject.SetActive(false);
		googlePlayAchievementsButton.gameObject.SetActive(false);

		// GooglePlay shows only the two Google Play buttons; any other config value leaves all
		// four buttons hidden.
		if (buttonConfig == PopupButtonConfig.OneButton)
		{
			okButton.localPositionX = 0.0f;
			okButton.gameObject.SetActive(true);
		}
		else if (buttonConfig == PopupButtonConfig.TwoButtons)
		{
			okButton.localPositionX = _defaultButtonX;
			okButton.gameObject.SetActive(true);
			backButton.gameObject.SetActive(true);
		}
		else if (buttonConfig == PopupButtonConfig.GooglePlay)
		{
			googlePlayLeaderboardsButton.gameObject.SetActive(true);
			googlePlayAchievementsButton.gameObject.SetActive(true);
		}

		localPositionY = 0.0f;

		MyInput.instance.PushInputLayer(InputLayer.Popup);
		// Captured so that onExit restores whatever scale was active, rather than forcing 1.
		var savedTimeScale = Time.timeScale;
		Time.timeScale = 0.0f;

		// WaitCR removes these handlers again once a result exists.
		okButton.onTouchEnded += OnButton;
		backButton.onTouchEnded += OnButton;
		googlePlayLeaderboardsButton.onTouchEnded += OnButton;
		googlePlayAchievementsButton.onTouchEnded += OnButton;

		Action onExit = () =>
		{
			Time.timeScale = savedTimeScale;
			MyInput.instance.PopInputLayer();
			// Moves the popup far off screen as well as deactivating it.
			localPositionY = -10000.0f;
			nutIcon.visible = false;
			spannerIcon.visible = false;
			miscText1.visible = false;
			miscText2.visible = false;
			gameObject.SetActive(false);
			if (onClosed != null) onClosed(_result.Value);
		};

		StartCoroutine(Toolbox.Coroutines.WaitForCoroutineThenDoAction(this, WaitCR(), onExit));
	}

	/// <summary>
	/// Closes as if Back were pressed; the callback receives Cancel at the next WaitCR check.
	/// </summary>
	public void ForceClose()
	{
		_result = PopupResult.Cancel;
	}

	private IEnumerator WaitCR()
	{
		while (!_result.HasValue) yield return null;

		okButton.onTouchEnded -= OnButton;
		backButton.onTouchEnded -= OnButton;
		googlePlayLeaderboardsButton.onTouchEnded -= OnButton;
		googlePlayAchievementsButton.onTouchEnded -= OnButton;
	}

	/// <summary>
	/// Maps the touched button to its PopupResult.
	/// </summary>
	private void OnButton(Button button, MyTouch touch)
	{
		if (button == okButton) _result = PopupResult.Ok;
		else if (button == backButton) _result = PopupResult.Cancel;
		else if (button == googlePlayLeaderboardsButton) _result = PopupResult.GooglePlayLeaderboards;
		else if (button == googlePlayAchievementsButton) _result = PopupResult.GooglePlayAchievements;
	}

	#region Development

	/// <summary>
	/// Editor entries that open each layout with no callback.
	/// </summary>
	[ContextMenu("Show 1 Button")]
	public void DevShow1Button()
	{
		Show(PopupButtonConfig.OneButton, null);
	}

	[ContextMenu("Show 2 Button")]
	public void DevShow2Button()
	{
		Show(PopupButtonConfig.TwoButtons, null);
	}

	[ContextMenu("Show Google Play")]
	public void DevShowGooglePlay()
	{
		Show(PopupButtonConfig.GooglePlay, null);
	}

	#endregion
}
