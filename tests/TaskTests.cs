/*
 * Checks Task and Job by counting frames in CountCR, which shares _steps and _task with the tests
 * and pauses _task from inside the coroutine.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class TaskTests : World
{
	private int _steps;
	private Task _task;

	/// <summary>
	/// Adds one to _steps each frame until end. When _steps reaches pauseAt it pauses _task, so
	/// _task must be set first; a pauseAt of -1 never matches.
	/// </summary>
	private IEnumerator CountCR(int pauseAt, int end)
	{
		while (_steps < end)
		{
			_steps++;
			if (_steps == pauseAt)
			{
				_task.Pause();
			}
			yield return null;
		}
	}

	[Fact]
	public void ATaskPausesFromInsideResumesAndNeverRestartsOnceFinished()
	{
		_task = Task.Create(CountCR(3, 5));
		TaskState? finishedWith = null;
		Engine.Step(2);
		// A created task does not run before Run, so two steps leave _steps at 0.
		Assert.Equal(0, _steps);
		Assert.Equal(TaskState.Created, _task.state);

		_task.Run(state => finishedWith = state);
		Engine.Step(10);
		Assert.Equal(3, _steps);
		Assert.Equal(TaskState.Paused, _task.state);

		_task.RunOrResume();
		Engine.Step(10);
		Assert.Equal(5, _steps);
		Assert.Equal(TaskState.Finished, finishedWith);
		// Once the task has finished, neither RunOrResume nor Resume starts it again.
		_task.RunOrResume();
		_task.Resume();
		Engine.Step(10);
		Assert.Equal(5, _steps);
		Assert.Equal(TaskState.Finished, _task.state);
	}

	[Fact]
	public void AKilledTaskStopsAndAJobPausesOnItsOwner()
	{
		_task = Task.Create(CountCR(-1, 100));
		_task.Run();
		Engine.Step(3);
		_task.Kill();
		_task.RunOrResume();
		Engine.Step(3);
		// _steps stands at 4 when Kill is called, and nothing after Kill adds to it.
		Assert.Equal(4, _steps);
		Assert.Equal(TaskState.Killed, _task.state);

		_steps = 0;
		var owner = new GameObject("Owner").AddComponent<Fade>();
		var job = new Job(owner);
		job.Run(CountCR(-1, 100));
		Engine.Step(2);
		job.Pause();
		Engine.Step(5);
		// Paused after two steps at 3, the job resumes to 5. It stops again when its owner is
		// deactivated.
		Assert.Equal(3, _steps);
		job.Resume();
		Engine.Step(2);
		Assert.Equal(5, _steps);
		owner.gameObject.SetActive(false);
		Engine.Step(2);
		Assert.Equal(5, _steps);
	}
}
