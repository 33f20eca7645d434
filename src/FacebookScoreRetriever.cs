/*
 * Downloads the app's Facebook scoreboard into scoreList and raises onScoresUpdated with it. Its
 * task waits for FacebookMe to become valid, then checks the session every 5 seconds. Once the
 * session is valid, it requests app/scores with the user and score fields and pauses itself. Game
 * state transitions pause the task when play starts or resumes, and run or resume it on pause or
 * game end. Returning from app pause in the Ended state also resumes it, so scores refresh between
 * rounds rather than during play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class FacebookScoreRetriever : MonoBehaviour
{
	public static FacebookScoreRetriever instance								{ get { return _instance; } }
	static FacebookScoreRetriever _instance;


	public static System.Action<List<Score>> onScoresUpdated;


	[System.Serializable]
	public class Score
	{
		public string playerId;
		public string playerName;
		public int intValue;
		public bool local;
	}
	public List<Score> scoreList;


	Task _task;


	void Awake()
	{
		_instance = this;
	}


	IEnumerator Start()
	{
		_task = Task.Create(GetScoresTaskCR());
		_task.Run();
		GameStateManager.onGameStateTransition += OnGameStateTransition;
		yield return null;
	}


	void OnApplicationPause(bool isPaused)
	{
		if (!isPaused)
		{
			if (GameStateManager.state == GameState.Ended && _task.state == TaskState.Paused)
				_task.Resume();
		}
	}


	void OnGameStateTransition(GameStateTransition transition)
	{
		switch (transition)
		{
		case GameStateTransition.Idle_To_Playing:
		case GameStateTransition.Paused_To_Resuming:
			_task.PauseIfRunning();
			break;
		case GameStateTransition.Playing_To_SaveMe:
			break;
		case GameStateTransition.Playing_To_Paused:
		case GameStateTransition.SaveMe_To_Ended:
		case GameStateTransition.Playing_To_Ended:
			_task.RunOrResume();
			break;
		}
	}


	IEnumerator GetScoresTaskCR()
	{
		var wait = new WaitForSeconds(5f);
		while (FacebookMe.instance.valid == false)
			yield return null;

		while (true)
		{
			bool? result = null;
			Facebook.instance.checkSessionValidityOnServer(success => result = success);
			while (result.HasValue == false)
				yield return null;
			if (result.Value)
			{
				yield return StartCoroutine(GetScoresCR());

				// The task pauses itself after each download, so a new fetch happens only after a
				// transition or app resume runs it again; the loop then continues through the 5
				// second wait.
				_task.Pause();
				yield return null;
			}
			yield return wait;
		}
	}


	IEnumerator GetScoresCR()
	{
		var param = new Dictionary<string, object>()
		{
			{ "fields", "user,score" },
		};
		yield return StartCoroutine(FacebookHelper.GraphRequest("app/scores", Prime31.HTTPVerb.GET,
		                                                        param,
		                                                        (r, s, o) =>
		                                                        {
			if (r == FacebookHelper.GraphRequestResult.Success)
			{
				// A result that is not a dictionary is ignored and leaves scoreList unchanged.
				if ((o is Dictionary<string, object>) == false)
					return;
				var fbScoreList = new FB.ScoreList(o as Dictionary<string, object>);
				for (var i = 0; i < fbScoreList.Count; i++)
				{
					// Only the first space-separated word of each name is kept, so "Ann Lee"
					// becomes "Ann".
					var split = fbScoreList[i].userName.Split(new char[]{' '}, System.StringSplitOptions.RemoveEmptyEntries);
					fbScoreList[i].userName = split[0];
				}

				scoreList = CreateList(fbScoreList);
				// Listeners are not called for an empty list, though scoreList is still replaced.
				if (onScoresUpdated != null && scoreList.Count > 0)
					onScoresUpdated(scoreList);
			}
		}));
	}


	List<Score> CreateList(FB.ScoreList fbScoreList)
	{
		var list = new List<Score>();
		foreach (var s in fbScoreList)
		{
			var score = new Score();
			score.playerId = s.userId;
			score.playerName = s.userName;
			score.intValue = s.val;
			// Local marks the entry whose user id equals the current profile's id.
			score.local = FacebookMe.instance.meResult.id == s.userId;
			list.Add(score);
		}
		return list;
	}
}
