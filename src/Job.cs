using System.Collections;
using UnityEngine;

/// <summary>
/// A routine run on its owner, so it ends with it, that can be paused and resumed.
/// </summary>
public class Job
{
	private MonoBehaviour _owner;
	private bool _paused;

	public Job(MonoBehaviour owner)
	{
		_owner = owner;
	}

	public void Run(IEnumerator routine)
	{
		_paused = false;
		_owner.StartCoroutine(RunCR(routine));
	}

	public void Pause()
	{
		_paused = true;
	}

	public void Resume()
	{
		_paused = false;
	}

	private IEnumerator RunCR(IEnumerator routine)
	{
		while (true)
		{
			if (_paused)
			{
				yield return null;
			}
			else if (routine.MoveNext())
			{
				yield return routine.Current;
			}
			else
			{
				yield break;
			}
		}
	}
}
