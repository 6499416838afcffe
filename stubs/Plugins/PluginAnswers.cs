// Stand-in for the hidden object native plug-ins answer through: plug-in answers are queued and delivered on the next frame's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class PluginAnswers : MonoBehaviour
{
	private static PluginAnswers host;
	private static readonly Queue<Action> pending = new Queue<Action>();

	public static MonoBehaviour Host
	{
		get
		{
			if (host == null)
			{
				GameObject go = new GameObject("prime[31]");
				DontDestroyOnLoad(go);
				host = go.AddComponent<PluginAnswers>();
			}
			return host;
		}
	}

	public static void Post(Action answer)
	{
		pending.Enqueue(answer);
		MonoBehaviour unused = Host;
	}

	// Delivers the answers queued before this call; answers posted while delivering wait for the next call.
	public static void DeliverPending()
	{
		int count = pending.Count;
		for (int i = 0; i < count; i++)
		{
			pending.Dequeue()();
		}
	}

	private void Update()
	{
		DeliverPending();
	}

	// Answers still queued when the host object goes (e.g. a full reset) are dropped with it.
	private void OnDestroy()
	{
		pending.Clear();
	}
}
