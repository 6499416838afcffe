// Written from its callers: checks its state checkers in order, one at a time each frame, and tells its listener as each one is met.
using UnityEngine;

public class StateCheckOpertator : MonoBehaviour
{
	// Forward stops after the last checker; Loop starts over at the first.
	public enum CheckType
	{
		Forward,
		Loop
	}

	private IStateCheckOperatorListener listener;
	private CheckType checkType = CheckType.Forward;
	private AStateChecker[] checkers = new AStateChecker[0];
	private int index;
	private bool running;

	public void SetListener(IStateCheckOperatorListener listener)
	{
		this.listener = listener;
	}

	public void SetCheckingType(CheckType type)
	{
		checkType = type;
	}

	public void SetStateCheckers(AStateChecker[] checkers)
	{
		this.checkers = checkers ?? new AStateChecker[0];
		index = 0;
	}

	// Starts over at the first checker.
	public void Restart()
	{
		index = 0;
		running = true;
	}

	// Goes on from the checker it stopped at.
	public void Run()
	{
		running = true;
	}

	public void Pause()
	{
		running = false;
	}

	public void Stop()
	{
		running = false;
	}

	private void Update()
	{
		if (!running || checkers.Length == 0)
		{
			return;
		}
		if (index >= checkers.Length)
		{
			if (checkType != CheckType.Loop)
			{
				running = false;
				return;
			}
			index = 0;
		}
		AStateChecker checker = checkers[index];
		if (checker == null || !checker.Check())
		{
			return;
		}
		index++;
		if (listener != null)
		{
			listener.IStateCheckerEvent(checker);
		}
	}
}
