/*
 * Drives the settings tab. Start hooks each button to a handler, Refresh copies the music and
 * sound flags from Settings into the toggles and shows the social-gaming button only while signed
 * in, and OnButton dispatches touches by comparing the sender with each field. On Amazon builds
 * the Game Circle button is used and the Google Play one is hidden; on other builds it is the
 * reverse. Restoring purchases goes through IAPHelper into OnRestorePurchases, which grants items
 * the player lacks, saves and refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingsTab : UITab
{
	/// <summary>
	/// Static hooks raised after the leaderboard or promo code action has run; they are null when
	/// nothing listens.
	/// </summary>
	public static System.Action onSocialGamingButton;
	public static System.Action onPromoCodeButton;

	public DualStateButton musicButton;
	public DualStateButton sfxButton;
	public Button privacyPolicyButton;
	public Button gameCenterButton;
	public Button gameCircleButton;
	public Button googlePlayButton;
	public Button promoCodeButton;
	public Button supportButton;
	public Button restoreButton;
	public Button creditsButton;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
		// Each toggle writes its new state into Settings first, then Refresh reads it back, so the
		// button shows the stored value rather than its own.
		musicButton.onPressed += () => { Settings.instance.musicOn = musicButton.state; Refresh(); };
		sfxButton.onPressed += () => { Settings.instance.sfxOn = sfxButton.state; Refresh(); };
		privacyPolicyButton.onTouchEnded += OnButton;
		promoCodeButton.onTouchEnded += OnButton;
		supportButton.onTouchEnded += OnButton;
		creditsButton.onTouchEnded += OnButton;
		restoreButton.onTouchEnded += OnButton;
		
		// always not needed - use Google Play instead of Game Center
		gameCenterButton.transform.parent.gameObject.SetActive(false);
		// Only one of the two social buttons gets a handler. The other one's parent object is
		// switched off here, and Refresh never switches it back on.
		if (AndroidUtils.isAmazonBuild)
		{
			gameCircleButton.onTouchEnded += OnButton;
			googlePlayButton.transform.parent.gameObject.SetActive(false); // not needed
		}
		else
		{
			googlePlayButton.onTouchEnded += OnButton;
			gameCircleButton.transform.parent.gameObject.SetActive(false); // not needed
		}
	}

	public override void Show()
	{
		base.Show();
		Refresh();
	}

	public override void Refresh()
	{
		base.Refresh();
		
		bool musicOn = Settings.instance.musicOn;
		bool sfxOn = Settings.instance.sfxOn;
		
		musicButton.state = musicOn;
		sfxButton.state = sfxOn;
		
		List<ConfigData_Shop_Item> config = Shop.instance.GetRestorableIAPItems();
		
		int count = 0;
		for (int i = 0; i < config.Count; ++i)
		{
			ConfigData_Shop_Item info = config[i];
			if (info.id.IsSameAs("NutDoubler") && BoostsManager.instance.GetCount(BoostType.NutDoubler) == 0)
			{
				++count;
			}
			else if (info.id.IsSameAs("RemoveAds") && PersistentData.misc.adsEnabled)
			{
				++count;
			}
		}
		if (AndroidUtils.isAmazonBuild)
		{	
			// Visibility follows the sign-in state on each Refresh, so the button appears only
			// once the tab is shown or refreshed after authentication.
			gameCircleButton.transform.parent.gameObject.SetActive(SocialGamingManager.system.IsAuthenticated());
		}
		else
		{
			googlePlayButton.transform.parent.gameObject.SetActive(SocialGamingManager.system.IsAuthenticated());
		}

		// The restore row is switched off on every Refresh, so it is hidden whenever the tab is
		// shown.
		restoreButton.transform.parent.gameObject.SetActive(false);
	}
	
	void OnButton(Button button, MyTouch touch)
	{
		// Buttons are told apart by reference. A sender that matches none of these branches does
		// nothing.
		if (button == privacyPolicyButton)
		{
			string url = Config.misc.privacyPolicyUrl;
			OpenURL(url);
		}
		else if (button == gameCenterButton)
		{
			SocialGamingManager.system.ShowLeaderboard(Leaderboards.id, SocialGaming.LeaderboardTimeScope.AllTime);
			if (onSocialGamingButton != null)
			{
				onSocialGamingButton();
			}
		}
		else if (button == gameCircleButton)
		{
			if (AndroidUtils.isAmazonBuild)
			{
				SocialGamingManager.system.ShowAchievements();
			}
		}
		else if (button == googlePlayButton)
		{
			if (!AndroidUtils.isAmazonBuild)
			{
				ShowGooglePlayPopup();
			}
		}
		else if (button == promoCodeButton)
		{
			PromoCodes.instance.EnterCode();
			if (onPromoCodeButton != null)
			{
				onPromoCodeButton();
			}
		}
		else if (button == supportButton)
		{
			string url = Config.misc.supportUrl;
			OpenURL(url);
		}
		else if (button == restoreButton)
		{
			IAPHelper.RestoreAndShowPopup(OnRestorePurchases, null);
		}
		else if (button == creditsButton)
		{
			string url = Config.misc.creditsUrl;
			OpenURL(url);
		}
	}
	
	void OnRestorePurchases(bool success, IAP.TransactionList transactionList)
	{
		// A failed restore changes nothing and skips Refresh. Each item is granted at most once:
		// if two transactions carry the NutDoubler product, the first raises the count from 0 to
		// 1, and the second sees 1 and skips. RemoveAds likewise acts only while ads are still
		// enabled.
		if (success)
		{
			for (int i = 0; i < transactionList.Count; ++i)
			{
				string productId = transactionList[i].productId;

				if (!string.IsNullOrEmpty(productId))
				{
					ConfigData_Shop_Item item = Shop.instance.FindRestorableIAPItemWithProductId(productId);
					if (item != null)
					{
						if (item.id.IsSameAs("NutDoubler") && BoostsManager.instance.GetCount(BoostType.NutDoubler) == 0)
						{
							BoostsManager.instance.IncreaseCount(BoostType.NutDoubler, 1);
							PersistentData.instance.Save(true);
						}
						else if (item.id.IsSameAs("RemoveAds") && PersistentData.misc.adsEnabled)
						{
							PersistentData.misc.adsEnabled = false;
							PersistentData.instance.Save(true);
						}
					}
				}
			}
			// Refreshing after the loop makes the tab reflect everything granted above.
			Refresh();
		}
	}

	void OpenURL(string url)
	{
		// Every link from this tab opens in a web view through the EtceteraAndroid plugin.
		EtceteraAndroid.showWebView(url);
	}
	
	void ShowGooglePlayPopup()
	{
		// The popup reports which of its buttons was chosen. Achievements and leaderboards each
		// open the platform UI, and any other result does nothing.
		System.Action<PopupResult> OnPopup = (PopupResult popupResult) =>
		{
			if (popupResult == PopupResult.GooglePlayAchievements)
			{
				SocialGamingManager.system.ShowAchievements();
			}
			else if (popupResult == PopupResult.GooglePlayLeaderboards)
			{
				SocialGamingManager.system.ShowLeaderboard("rts.gc.leaderboards.highscore", SocialGaming.LeaderboardTimeScope.AllTime);
			}
		};
		
		// Title and body text go onto the shared Popup before Show, because Show is given only the
		// button layout and the callback.
		UIHelper.SetText(Popup.instance.titleText, Text.Get("title_text_id"));
		UIHelper.SetText(Popup.instance.mainText, Text.Get("content_text_id"));

		Popup.instance.Show(PopupButtonConfig.GooglePlay, OnPopup);
	}
}
