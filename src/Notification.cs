/*
 * Shows queued banner notifications one at a time. Callers append entries through the static
 * instance, and a coroutine started in Start takes the oldest entry, enables the matching sprite
 * group, slides the root in from the left, holds it, then slides it out to the right. Subscribers
 * to onNotification hear each type once its banner reaches the center. Awake must run before
 * anything is queued, since it creates the list and sets the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Notification : MyMonoBehaviour
{
	private static Notification _instance;
	/// <summary>
	/// Static, so listeners subscribe without a reference; it is raised from the coroutine after
	/// each slide-in and skipped when nobody has subscribed.
	/// </summary>
	public static Action<NotificationType> onNotification;

	public Transform root;
	public SpriteMeshAtlasExt missionSetComplete;
	public SpriteMeshAtlasExt missionSetCompleteMultiplier;
	public SpriteMeshAtlasExt missionSetCompleteSpecialFridge;
	public SpriteMeshAtlasExt missionComplete;
	public SpriteMeshGlyphExt missionCompleteText;
	public SpriteMeshAtlasExt missionHint;
	public SpriteMeshGlyphExt missionHintText;
	public MissionBar missionBar;
	public SpriteMeshAtlasExt challengeComplete;
	public SpriteMeshAtlasExt challengeCompleteFridge;
	public SpriteMeshAtlasExt challengeCompleteNuts;
	public SpriteMeshGlyphExt challengeCompleteNutsText;
	public SpriteMeshAtlasExt challengeProgress;
	public SpriteMeshGlyphExt challengeProgressText;
	public SpriteMeshAtlasExt weeklyChallengeComplete;
	public SpriteMeshAtlasExt weeklyChallengeCompleteFridge;
	public SpriteMeshAtlasExt weeklyChallengeProgress;
	public SpriteMeshGlyphExt weeklyChallengeProgressText;

	/// <summary>
	/// FIFO queue fed by AddPendingNotification and drained by UpdateCR; entries added while a
	/// banner is showing wait their turn.
	/// </summary>
	private List<PendingNotification> _pendingNotifications;

	public static Notification instance { get { return _instance; } }

	protected override void Awake()
	{
		base.Awake();

		_instance = this;
		_pendingNotifications = new List<PendingNotification>(4);
	}

	private void Start()
	{
		// Centers the component and its banner groups so that UpdateCR's slide distances are
		// measured from zero.
		localPositionX = 0.0f;
		localPositionY = 0.0f;
		challengeProgress.transform.localPosition = Vector3.zero;
		challengeComplete.transform.localPosition = Vector3.zero;
		missionComplete.transform.localPosition = Vector3.zero;
		missionSetComplete.transform.localPosition = Vector3.zero;
		missionHint.transform.localPosition = Vector3.zero;
		weeklyChallengeComplete.transform.localPosition = Vector3.zero;
		weeklyChallengeProgress.transform.localPosition = Vector3.zero;

		// A null entry maps to Unknown, which hides all seven banner groups until the first real
		// notification.
		UpdateSprites(null);

		StartCoroutine("UpdateCR");
	}

	/// <summary>
	/// Only queues; nothing shows until UpdateCR reaches this entry. context carries type-specific
	/// extras such as a reward string or a mission.
	/// </summary>
	public void AddPendingNotification(NotificationType type, string text, object context = null)
	{
		var pending = new PendingNotification();
		pending.type = type;
		pending.text = text;
		pending.context = context;
		_pendingNotifications.Add(pending);
	}

	private IEnumerator UpdateCR()
	{
		// At 5000 units a second each 1600-unit slide takes about 0.32 s, so a banner is on screen
		// for about 2.1 s, or 3.6 s for a mission hint.
		float end = 1600.0f;
		float start = -end;
		float speed = 5000.0f;
		root.SetLocalPositionX(start);

		while (true)
		{
			if (_pendingNotifications.Count > 0)
			{
				// Takes the oldest entry first, so banners appear in the order they were added.
				var n = _pendingNotifications.First();
				_pendingNotifications.RemoveAt(0);

				UpdateSprites(n);
				
				// Resets both axes before each banner, so the root starts off the left edge at a
				// fixed height wherever the last banner left it.
				root.SetLocalPositionX(start);
				root.SetLocalPositionY(900.0f);

				// Slide in.
				while (root.localPosition.x < 0.0f)
				{
					root.OffsetLocalPositionX(speed * MyTime.deltaTime);
					// Clamps the overshoot so the banner rests exactly at the center during the
					// hold.
					if (root.localPosition.x > 0.0f) root.SetLocalPositionX(0.0f);
					yield return null;
				}
				if (onNotification != null) onNotification(n.type);

				// Hold.
				float holdTime = 1.5f;
				// Mission hints hold for 3 s; every other type holds for 1.5 s.
				if (n.type == NotificationType.MissionHint) holdTime = 3.0f;
				yield return StartCoroutine(Toolbox.Coroutines.WaitForSeconds(holdTime, MyTime.DeltaTime));

				// Slide out.
				while (root.localPosition.x < end)
				{
					// No clamp is needed on the way out, since the root jumps back to start as
					// soon as it passes the end.
					root.OffsetLocalPositionX(speed * MyTime.deltaTime);
					yield return null;
				}
				root.SetLocalPositionX(start);
			}

			yield return null;
		}
	}

	/// <summary>
	/// Activates only the banner group whose type matches, then fills in its text or variant
	/// sprites; empty text leaves the previous label in place.
	/// </summary>
	private void UpdateSprites(PendingNotification n)
	{
		var nType = NotificationType.Unknown;
		var nText = string.Empty;
		if (n != null)
		{
			nType = n.type;
			nText = n.text;
		}

		challengeProgress.gameObject.SetActive(nType == NotificationType.DailyChallengeProgress);
		challengeComplete.gameObject.SetActive(nType == NotificationType.DailyChallengeComplete);
		missionComplete.gameObject.SetActive(nType == NotificationType.MissionComplete);
		missionSetComplete.gameObject.SetActive(nType == NotificationType.MissionSetComplete);
		missionHint.gameObject.SetActive(nType == NotificationType.MissionHint);
		weeklyChallengeComplete.gameObject.SetActive(nType == NotificationType.WeeklyChallengeComplete);
		weeklyChallengeProgress.gameObject.SetActive(nType == NotificationType.WeeklyChallengeProgress);

		if (nType == NotificationType.WeeklyChallengeComplete)
		{
			weeklyChallengeCompleteFridge.visible = true;
		}
		else if (nType == NotificationType.WeeklyChallengeProgress)
		{
			if (!string.IsNullOrEmpty(nText)) UIHelper.SetText(weeklyChallengeProgressText, nText);
		}
		else if (nType == NotificationType.DailyChallengeProgress)
		{
			if (!string.IsNullOrEmpty(nText)) UIHelper.SetText(challengeProgressText, nText);
		}
		else if (nType == NotificationType.DailyChallengeComplete)
		{
			// A string context switches this banner from the fridge art to a nuts reward that
			// shows the string; a null context keeps the fridge.
			var s = n.context as string;
			if (s == null)
			{
				challengeCompleteFridge.visible = true;
				challengeCompleteNuts.visible = false;
				challengeCompleteNutsText.visible = false;
			}
			else
			{
				challengeCompleteFridge.visible = false;
				challengeCompleteNuts.visible = true;
				challengeCompleteNutsText.visible = true;
				UIHelper.SetText(challengeCompleteNutsText, s);
			}
		}
		else if (nType == NotificationType.MissionComplete)
		{
			if (!string.IsNullOrEmpty(nText)) UIHelper.SetText(missionCompleteText, nText);
		}
		else if (nType == NotificationType.MissionSetComplete)
		{
			// The context string picks the variant: each of the multiplier and special fridge
			// sprites shows only when IsSameAs matches its keyword.
			var s = n.context as string;
			missionSetCompleteMultiplier.visible = s.IsSameAs("multiplier");
			missionSetCompleteSpecialFridge.visible = s.IsSameAs("fridge");
		}
		else if (nType == NotificationType.MissionHint)
		{
			if (!string.IsNullOrEmpty(nText)) UIHelper.SetText(missionHintText, nText);
			// A MissionSet.Mission context shows its progress bar; without one, or once completed,
			// the bar is hidden.
			var mission = n.context as MissionSet.Mission;
			if (mission == null || mission.completed)
			{
				missionBar.gameObject.SetActive(false);
			}
			else
			{
				missionBar.gameObject.SetActive(true);
				// Points the bar at this mission's index before asking it to repaint through
				// SendMessage.
				missionBar.index = mission.index;
				missionBar.SendMessage("Paint");
			}
		}
	}

	/// <summary>
	/// Editor context-menu entries that queue a sample of each type; the daily complete entry has
	/// no context, so it shows the fridge art.
	/// </summary>
	[ContextMenu("Mission Complete")]
	private void DevMissionComplete()
	{
		AddPendingNotification(NotificationType.MissionComplete, "Mission Complete");
	}

	[ContextMenu("Mission Set Complete")]
	private void DevMissionSetComplete()
	{
		AddPendingNotification(NotificationType.MissionSetComplete, "Mission Set Complete", "multiplier");
	}

	[ContextMenu("Mission Hint")]
	private void DevMissionHint()
	{
		AddPendingNotification(NotificationType.MissionHint, "Mission Hint");
	}

	[ContextMenu("Weekly Challenge Progress")]
	private void DevWeeklyChallengeProgress()
	{
		AddPendingNotification(NotificationType.WeeklyChallengeProgress, "Weekly Challenge Progress");
	}

	[ContextMenu("Weekly Challenge Complete")]
	private void DevWeeklyChallengeComplete()
	{
		AddPendingNotification(NotificationType.WeeklyChallengeComplete, "Weekly Challenge Complete");
	}

	[ContextMenu("Daily Challenge Progress")]
	private void DevDailyChallengeProgress()
	{
		AddPendingNotification(NotificationType.DailyChallengeProgress, "Daily Challenge Progress");
	}

	[ContextMenu("Daily Challenge Complete")]
	private void DevDailyChallengeComplete()
	{
		AddPendingNotification(NotificationType.DailyChallengeComplete, "Daily Challenge Complete");
	}

	#region Classes

	/// <summary>
	/// One queued entry: type selects the banner, text fills its label, and context holds the
	/// extras read in UpdateSprites.
	/// </summary>
	private class PendingNotification
	{
		public NotificationType type;
		public string text;
		public object context;
	}

	#endregion
}
