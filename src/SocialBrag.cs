/*
 * Runs the Facebook and Twitter brag buttons and pays a nut or spanner reward for a successful
 * share. Tapping a button locks it and, if its reward badge was showing, arms a reward flag.
 * Facebook opens a share dialog whose success event pays the reward. Twitter runs a coroutine task
 * that logs in if needed, posts, and pays from the post callback. Each show of the tab unlocks the
 * buttons, hides the badges and clears both flags.
 */
using Prime31;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocialBrag : MyMonoBehaviour
{
	private static SocialBrag _instance;
	public Button facebookButton;
	public Button twitterButton;
	private SocialBragReward facebookBragReward;
	private SocialBragReward twitterBragReward;

	private Task _twitterTask;
	/// <summary>
	/// Shared by the login and post phases of TwitterSilentPostCR: null means still waiting, and
	/// otherwise it holds the callback's success flag.
	/// </summary>
	private bool? _result = null;

	/// <summary>
	/// Armed when a tap found the reward badge visible, and cleared once paid or when the tab is
	/// shown again, so each share pays at most once.
	/// </summary>
	private bool _canGiveFacebookReward;
	private bool _canGiveTwitterReward;

	public static SocialBrag instance { get { return _instance; } }

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
		facebookBragReward = facebookButton.GetComponentInChildren<SocialBragReward>();
		twitterBragReward = twitterButton.GetComponentInChildren<SocialBragReward>();
	}

	private void Start()
	{
		facebookButton.onTouchEnded += OnFacebookButton;
		twitterButton.onTouchEnded += OnTwitterButton;

		FacebookManager.shareDialogFailedEvent += OnShareDialogFailed;
		FacebookManager.shareDialogSucceededEvent += OnShareDialogSucceeded;
	}

	private void OnDestroy()
	{
		FacebookManager.shareDialogFailedEvent -= OnShareDialogFailed;
		FacebookManager.shareDialogSucceededEvent -= OnShareDialogSucceeded;
	}

	public void ShowRewards(bool show)
	{
		facebookBragReward.gameObject.SetActive(show);
		twitterBragReward.gameObject.SetActive(show);

		// Alternates which button offers nuts: if Facebook shows both sprites, Facebook gets the
		// spanner and Twitter the nut; otherwise both nut flags flip, so Facebook nut with Twitter
		// spanner becomes the reverse. Each spanner is then set opposite to its nut.
		if (show)
		{
			if (facebookBragReward.nut.visible && facebookBragReward.spanner.visible)
			{
				facebookBragReward.nut.visible = false;
				twitterBragReward.nut.visible = true;
			}
			else
			{
				facebookBragReward.nut.visible = !facebookBragReward.nut.visible;
				twitterBragReward.nut.visible = !twitterBragReward.nut.visible;
			}
			facebookBragReward.spanner.visible = !facebookBragReward.nut.visible;
			twitterBragReward.spanner.visible = !twitterBragReward.nut.visible;

			var nutReward = Config.misc.socialBragNutReward;
			var spannerReward = Config.misc.socialBragSpannerReward;
			// Each label reads +N, using the configured amount for the sprite now visible.
			UIHelper.SetText(facebookBragReward.text, "+{0}", facebookBragReward.nut.visible ? nutReward : spannerReward);
			UIHelper.SetText(twitterBragReward.text, "+{0}", twitterBragReward.nut.visible ? nutReward : spannerReward);
		}
	}

	private void OnFacebookButton(Button button, MyTouch touch)
	{
		// Stays locked until the tab is shown again, allowing one share attempt per showing.
		facebookButton.isLocked = true;

		if (facebookBragReward.gameObject.activeInHierarchy)
		{
			facebookBragReward.gameObject.SetActive(false);
			_canGiveFacebookReward = true;
		}

		string message = Text.Get("fb_post", CurrentGame.instance.points);
		bool requireConnection = true;
		if (requireConnection)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>() {
				{ "link", Config.misc.facebookLinkUrl }, 
				{ "name", Text.Get("fb_post_title") }, 
				{ "picture", "http://game-assets.example/Icon512_rounded.png" }, 
				{ "description", Text.Get("fb_post_desc", CurrentGame.instance.points) }
			};
			FacebookAndroid.showFacebookShareDialog(dic);
			dic.Clear();
		}
	}

	private void OnTwitterButton(Button button, MyTouch touch)
	{
		twitterButton.isLocked = true;

		if (twitterBragReward.gameObject.activeInHierarchy)
		{
			twitterBragReward.gameObject.SetActive(false);
			_canGiveTwitterReward = true;
		}

		string message = Text.Get("twitter_post", CurrentGame.instance.points);
		bool requireConnection = true;
		if (requireConnection)
		{
			// Ignores taps while a post task is running; the completion callback clears the field.
			if (_twitterTask == null)
			{
				_twitterTask = Task.Create(TwitterSilentPostCR(message));
				_twitterTask.Run(state =>
				{
					_twitterTask = null;
				});
			}
		}
	}

	private IEnumerator TwitterSilentPostCR(string message)
	{
		_result = null;

		if (!TWManager.system.IsLoggedIn())
		{
			bool logInStarted = TWManager.system.LogIn((success, s) =>
			{
				_result = success;
			});
			// Returns early if login could not start or failed, so no post is made and no reward
			// is paid.
			if (!logInStarted) yield break;
			while (!_result.HasValue) yield return null;
			if (!_result.Value) yield break;
		}

		// Reset so the post phase waits for its own callback rather than the login result.
		_result = null;
		bool postStarted = TWManager.system.Post(message, TwitterPost);
		if (!postStarted) yield break;
		while (!_result.HasValue) yield return null;
		if (!_result.Value) yield break;
	}

	private void TwitterPost(bool success, string s)
	{
		_result = success;
		// The reward is paid from this callback, not from the coroutine, and only when the tap
		// armed it.
		if (success && _canGiveTwitterReward) GiveTwitterReward();
	}

	private void Paint() { }

	private void UITab_Message_Show()
	{
		facebookButton.isLocked = false;
		twitterButton.isLocked = false;
		facebookBragReward.gameObject.SetActive(false);
		twitterBragReward.gameObject.SetActive(false);
		_canGiveFacebookReward = false;
		_canGiveTwitterReward = false;
		Paint();
	}

	private void UITab_Message_Refresh()
	{
		Paint();
	}

	private void GiveFacebookReward()
	{
		GiveReward(facebookBragReward.nut.visible);
		_canGiveFacebookReward = false;
	}

	private void GiveTwitterReward()
	{
		GiveReward(twitterBragReward.nut.visible);
		_canGiveTwitterReward = false;
	}

	/// <summary>
	/// Amounts come from config; saving right away persists the new currency.
	/// </summary>
	private void GiveReward(bool isNuts)
	{
		var nutReward = Config.misc.socialBragNutReward;
		var spannerReward = Config.misc.socialBragSpannerReward;
		Currency.instance.IncreaseBy(isNuts ? CurrencyType.Nuts : CurrencyType.Spanners, isNuts ? nutReward : spannerReward);
		PersistentData.instance.Save(true);
	}

	#region Facebook Events

	private void OnShareDialogFailed(P31Error error) 
	{
	}

	private void OnShareDialogSucceeded(Dictionary<string, object> dic) 
	{
		Utils.logObject(dic);
		// Pays only if the tap armed the Facebook flag.
		if (_canGiveFacebookReward) GiveFacebookReward();
	}

	#endregion
}
