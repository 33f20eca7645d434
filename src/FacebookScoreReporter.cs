/*
 * Posts the lifetime best score to Facebook's me/scores endpoint until one post succeeds and is
 * saved. The task is created in Start but not run there; game state changes run or resume it when
 * a game ends and pause it when play begins. Once run, it waits for FacebookMe to be valid. Then,
 * every 5 seconds while the persistent reportedScoreFB flag is false, it checks the session on the
 * server and posts only if the granted permissions include publish_actions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookScoreReporter : MonoBehaviour
{
	public static FacebookScoreReporter instance						{ get { return _instance; } }
	static FacebookScoreReporter _instance;


	Task _task;


	void Awake()
	{
		_instance = this;
	}


	IEnumerator Start()
	{
		_task = Task.Create(ReportCR());
		GameStateManager.onGameStateTransition += OnGameStateTransition;
		yield return null;
	}


	void OnGameStateTransition(GameStateTransition transition)
	{
		switch (transition)
		{
		case GameStateTransition.Idle_To_Playing:
			_task.PauseIfRunning();
			break;
		case GameStateTransition.Playing_To_SaveMe:
			break;
		case GameStateTransition.SaveMe_To_Ended:
		case GameStateTransition.Playing_To_Ended:
			_task.RunOrResume();
			break;
		}
	}


	IEnumerator ReportCR()
	{
		var wait = new WaitForSeconds(5f);
		while (!FacebookMe.instance.valid)
			yield return null;

		while (true)
		{
			if (PersistentData.lifetime.reportedScoreFB == false)
			{
				bool? result = null;
				Facebook.instance.checkSessionValidityOnServer(success => result = success);
				while (result.HasValue == false)
					yield return null;
				if (result.Value)
				{
					result = null;
					Facebook.instance.getSessionPermissionsOnServer((s, list) =>
					{
						if (list != null && list.Contains("publish_actions"))
							result = true;
						else
							result = false;
					});
					while (result.HasValue == false)
						yield return null;

					// A missing permission or a failed session check skips the post, and the loop
					// tries again after the 5 second wait.
					if (result.Value)
						yield return StartCoroutine(PostCR());
				}
			}
			yield return wait;
		}
	}


	IEnumerator PostCR()
	{
		// The score is sent as its decimal string, so 1250 becomes "1250".
		var score = PersistentData.lifetime.maxScore.ToString();
		var parameters = new Dictionary<string, object>
		{
			{ "score", score },
		};
		yield return StartCoroutine(FacebookHelper.GraphRequest("me/scores", Prime31.HTTPVerb.POST, parameters,
		                                                        (r, s, o) =>
		                                                        {
			if (r == FacebookHelper.GraphRequestResult.Success)
			{
				// Setting the flag and saving stops further posts while the flag stays true; on
				// failure it stays false and the post is retried.
				PersistentData.lifetime.reportedScoreFB = true;
				PersistentData.instance.Save(false);
			}
			else
			{
			}
		}));
		yield return null;
	}
}
