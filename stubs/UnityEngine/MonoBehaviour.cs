// Stand-in for Unity's MonoBehaviour: coroutines and Invoke run by the frame loop in StandIn.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = StandIn.Call(this, methodName, value, out bool found);
			return r is IEnumerator e ? StartCoroutine(e) : null;
		}
		public void StopAllCoroutines() { StandIn.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { StandIn.AddInvoke(this, methodName, time); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator m_Routine;
		internal MonoBehaviour m_Owner;
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_MinFrame;
		internal bool m_Done;
	}
}
