/*
 * Fetches the logged-in Facebook user's profile in a task that starts one second after Start. It
 * retries every 10 seconds until a server-validated session returns the profile, then stores it in
 * meResult and raises onBecameValid. The task is paused when play begins and is run or resumed
 * when a game ends. It is also resumed on return from app pause if the game has ended. A
 * session-opened event zeroes the retry wait so that the next attempt comes at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class FacebookMe : MonoBehaviour
{
	public static FacebookMe instance	{ get { return _instance; } }
	static FacebookMe _instance;

	public static System.Action onBecameValid;


	Task _task;
	float _waitTimer;


	public FacebookMeResult meResult;


	/// <summary>
	/// Valid requires a profile with a non-empty id; the score reporter and retriever wait for
	/// this.
	/// </summary>
	public bool valid															{ get { return meResult != null && !string.IsNullOrEmpty(meResult.id); } }


	void Awake()
	{
		_instance = this;

		FacebookManager.sessionOpenedEvent += OnSessionOpened;
		FacebookManager.loginFailedEvent += OnLoginFailed;
	}


	IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);
		_task = Task.Create(GetMeCR());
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


	void OnSessionOpened()
	{
		_waitTimer = 0f;

		// Both handlers unsubscribe after the first login outcome, so only one such event is
		// handled.
		FacebookManager.sessionOpenedEvent -= OnSessionOpened;
		FacebookManager.loginFailedEvent -= OnLoginFailed;
	}


	void OnLoginFailed(P31Error error)
	{
		FacebookManager.sessionOpenedEvent -= OnSessionOpened;
		FacebookManager.loginFailedEvent -= OnLoginFailed;
	}


	IEnumerator GetMeCR()
	{
		while (true)
		{
			// The nullable flag turns each callback into a wait loop, where null means no answer
			// yet.
			bool? result = null;
			Facebook.instance.checkSessionValidityOnServer(success => result = success);
			while (result.HasValue == false)
				yield return null;

			if (result.Value)
			{
				result = null;
				Facebook.instance.getMe((s, r) =>
				{
					if (r == null)
						result = false;
					else
					{
						meResult = r;

						if (onBecameValid != null)
							onBecameValid();

						result = true;
					}
				});
				while (result.HasValue == false)
					yield return null;

				// Only a successful getMe ends the loop; a failed session check or a null profile
				// falls through to the 10 second wait.
				if (result.Value)
					break;
			}

			_waitTimer = 10f;
			while (_waitTimer > 0f)
			{
				_waitTimer -= Time.deltaTime;
				yield return null;
			}
		}
	}
}
