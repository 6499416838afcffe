// Stand-in for NGUI's EventDelegate: a callback or a target's parameterless method, run by the widgets' event lists.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName))
			return false;
		MethodInfo m = null;
		for (System.Type t = target.GetType(); t != null && m == null; t = t.BaseType)
			m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
		if (m == null)
			return false;
		try
		{
			m.Invoke(target, null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		// Every entry runs on each call; NGUI also removes one-shot delegates after they run,
		// which this stub does not support.
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null)
				del.Execute();
		}
	}
}
