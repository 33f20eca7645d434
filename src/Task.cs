using System;
using System.Collections;

/// <summary>
/// A routine run on the shared coroutine surrogate that can be paused, resumed and killed. Create
/// does not start it.
/// </summary>
public class Task
{
	private IEnumerator _routine;
	private TaskState _state = TaskState.Created;
	private Action<TaskState> _onFinished;

	public TaskState state { get { return _state; } }

	private Task(IEnumerator routine)
	{
		_routine = routine;
	}

	public static Task Create(IEnumerator routine)
	{
		return new Task(routine);
	}

	public void Run()
	{
		Run(null);
	}

	/// <summary>
	/// Starts only a task that was never started; onFinished gets the final state.
	/// </summary>
	public void Run(Action<TaskState> onFinished)
	{
		if (_state == TaskState.Created)
		{
			_state = TaskState.Running;
			_onFinished = onFinished;
			Toolbox.Coroutines.surrogate.StartCoroutine(RunCR());
		}
	}

	/// <summary>
	/// Works from inside the routine too: it stops before the routine's next step.
	/// </summary>
	public void Pause()
	{
		PauseIfRunning();
	}

	public void PauseIfRunning()
	{
		if (_state == TaskState.Running)
		{
			_state = TaskState.Paused;
		}
	}

	public void Resume()
	{
		if (_state == TaskState.Paused)
		{
			_state = TaskState.Running;
		}
	}

	/// <summary>
	/// Never restarts a finished or killed task.
	/// </summary>
	public void RunOrResume()
	{
		if (_state == TaskState.Created)
		{
			Run();
		}
		else
		{
			Resume();
		}
	}

	public void Kill()
	{
		if (_state != TaskState.Finished)
		{
			_state = TaskState.Killed;
		}
	}

	private IEnumerator RunCR()
	{
		while (_state == TaskState.Running || _state == TaskState.Paused)
		{
			if (_state == TaskState.Paused)
			{
				yield return null;
			}
			else if (_routine.MoveNext())
			{
				yield return _routine.Current;
			}
			else
			{
				_state = TaskState.Finished;
			}
		}
		if (_onFinished != null)
		{
			_onFinished(_state);
		}
	}
}
