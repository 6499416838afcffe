// Written from its callers: plays a model's named animations over simulated time, loops or stops them, and fires the events added with AddEvent/AddCycleEvent to their listeners.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModelSheme : MonoBehaviour
{
	// The time of one event inside one animation.
	[Serializable]
	public class EventTime
	{
		public string animName;
		public string eventName;
		public float time;
	}

	private class Listener
	{
		public string animName;
		public string eventName;
		public IAnimEventListener listener;
	}

	// Everything that lives only while the game runs; a copy made by Instantiate gets its own.
	private class Runtime
	{
		public ModelSheme owner;
		public List<Listener> events = new List<Listener>();
		public List<Listener> cycles = new List<Listener>();
		public Dictionary<string, float> syncedLengths = new Dictionary<string, float>();
		public string current;
		public float time;
		public float speed = 1f;
		public bool playing;
		public bool fromStart;
		public bool fixedDelta;
		public int playCount;
	}

	public const float DEFAULT_CLIP_LENGTH = 1f;

	// The animations of the model: name, length and wrap mode (Loop repeats, anything else stops at the end).
	// A name that is not listed, or a clip without a length, plays as a blank clip of DEFAULT_CLIP_LENGTH; unlisted ones stop at their end.
	[SerializeField]
	public AnimationClip[] clips = new AnimationClip[0];

	// Times of the named events. An event added with AddEvent and not listed here fires at the end of its animation.
	[SerializeField]
	public EventTime[] eventTimes = new EventTime[0];

	// The nodes that GetNamedObjects hands out and AddObjectToParent parents to, by index.
	[SerializeField]
	public Transform[] namedObjects = new Transform[0];

	// The animation that Play() without a name starts; empty means the first clip.
	[SerializeField]
	public string defaultAnimation = "";

	private Runtime rt;

	private Runtime State
	{
		get
		{
			if (rt == null || rt.owner != this)
			{
				rt = new Runtime();
				rt.owner = this;
			}
			return rt;
		}
	}

	private AnimationClip FindClip(string animName)
	{
		if (clips == null)
		{
			return null;
		}
		foreach (AnimationClip clip in clips)
		{
			if (clip != null && clip.name == animName)
			{
				return clip;
			}
		}
		return null;
	}

	private float LengthOf(string animName)
	{
		float length;
		if (animName != null && State.syncedLengths.TryGetValue(animName, out length))
		{
			return length;
		}
		AnimationClip clip = FindClip(animName);
		return clip != null && clip.length > 0f ? clip.length : DEFAULT_CLIP_LENGTH;
	}

	private bool Loops(string animName)
	{
		AnimationClip clip = FindClip(animName);
		return clip != null && (clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong);
	}

	public void Initialize()
	{
		Runtime s = State;
		s.playing = false;
		s.time = 0f;
		s.speed = 1f;
		s.current = null;
	}

	public void Play()
	{
		string animName = defaultAnimation;
		if (string.IsNullOrEmpty(animName))
		{
			animName = State.current;
		}
		if (string.IsNullOrEmpty(animName) && clips != null && clips.Length > 0 && clips[0] != null)
		{
			animName = clips[0].name;
		}
		if (animName != null)
		{
			Play(animName);
		}
	}

	// Playing the animation that already plays goes on with it; CurAnimStop first restarts it.
	public void Play(string animName)
	{
		Runtime s = State;
		if (s.playing && s.current == animName)
		{
			return;
		}
		s.current = animName;
		s.time = 0f;
		s.speed = 1f;
		s.playing = true;
		s.fromStart = true;
		s.playCount++;
	}

	public bool PlayIfAnimationExist(string animName)
	{
		if (FindClip(animName) == null)
		{
			return false;
		}
		Play(animName);
		return true;
	}

	public void CurAnimStop()
	{
		State.playing = false;
	}

	public bool IsPlaying()
	{
		return State.playing;
	}

	public bool IsPlaying(string animName)
	{
		return State.playing && State.current == animName;
	}

	public string GetCurAnimStateName()
	{
		return State.current;
	}

	public float GetCurAnimTime()
	{
		return State.time;
	}

	public float GetCurAnimLenght()
	{
		return LengthOf(State.current);
	}

	public float GetCurAnimSpeed()
	{
		return State.speed;
	}

	public void SetCurAnimSpeed(float speed)
	{
		State.speed = speed;
	}

	public void UseFixedDeltaTime(bool use)
	{
		State.fixedDelta = use;
	}

	// Takes the length of the engine's animation state for the clip of the same name, so events follow it.
	public void SyncWithUnityAnimationState(AnimationState animState)
	{
		if (animState == null || animState.clip == null || animState.length <= 0f)
		{
			return;
		}
		State.syncedLengths[animState.name] = animState.length;
	}

	public float GetEventTime(string eventName, string animName)
	{
		if (eventTimes != null)
		{
			foreach (EventTime e in eventTimes)
			{
				if (e != null && e.eventName == eventName && e.animName == animName)
				{
					return e.time;
				}
			}
		}
		return LengthOf(animName);
	}

	public void AddEvent(string eventName, string animName, IAnimEventListener listener)
	{
		Listener l = new Listener();
		l.eventName = eventName;
		l.animName = animName;
		l.listener = listener;
		State.events.Add(l);
	}

	public void AddCycleEvent(string animName, IAnimEventListener listener)
	{
		Listener l = new Listener();
		l.animName = animName;
		l.listener = listener;
		State.cycles.Add(l);
	}

	public Transform[] GetNamedObjects()
	{
		return namedObjects;
	}

	// Searches this model's nodes, the named ones first, then every child by name.
	public Transform FindNode(string nodeName)
	{
		if (namedObjects != null)
		{
			foreach (Transform t in namedObjects)
			{
				if (t != null && t.name == nodeName)
				{
					return t;
				}
			}
		}
		return FindIn(transform, nodeName);
	}

	private static Transform FindIn(Transform parent, string nodeName)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == nodeName)
			{
				return child;
			}
			Transform found = FindIn(child, nodeName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	// Puts obj under the named node with that index, keeping its local position, rotation and scale.
	public void AddObjectToParent(Transform obj, int index = 0)
	{
		Transform parent = namedObjects != null && index >= 0 && index < namedObjects.Length && namedObjects[index] != null
			? namedObjects[index] : transform;
		Vector3 pos = obj.localPosition;
		Quaternion rot = obj.localRotation;
		Vector3 scale = obj.localScale;
		obj.parent = parent;
		obj.localPosition = pos;
		obj.localRotation = rot;
		obj.localScale = scale;
	}

	public void SetShader(Shader shader)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material m in r.sharedMaterials)
			{
				if (m != null)
				{
					m.shader = shader;
				}
			}
		}
	}

	protected virtual void Update()
	{
		Runtime s = State;
		if (!s.playing)
		{
			return;
		}
		float dt = (s.fixedDelta ? Time.fixedDeltaTime : Time.deltaTime) * s.speed;
		if (dt <= 0f)
		{
			return;
		}
		Advance(s, dt);
	}

	// Moves the current animation on by dt, firing its events whose time is passed and its cycle end.
	private void Advance(Runtime s, float dt)
	{
		int play = s.playCount;
		string animName = s.current;
		float length = LengthOf(animName);
		float from = s.time;
		float to = from + dt;
		while (true)
		{
			float end = Mathf.Min(to, length);
			s.time = end;
			if (!FireEvents(s, animName, from, end, play))
			{
				return;
			}
			if (to < length)
			{
				return;
			}
			s.fromStart = false;
			bool loop = Loops(animName) && length > 0f;
			if (!loop)
			{
				s.playing = false;
				s.time = length;
			}
			FireCycle(s, animName, play);
			if (!loop || s.playCount != play || !s.playing)
			{
				return;
			}
			to -= length;
			from = 0f;
			s.time = 0f;
			s.fromStart = true;
		}
	}

	private bool FireEvents(Runtime s, string animName, float from, float to, int play)
	{
		float length = LengthOf(animName);
		foreach (Listener l in s.events.ToArray())
		{
			if (l.animName != animName)
			{
				continue;
			}
			float at = Mathf.Min(GetEventTime(l.eventName, animName), length);
			bool due = (s.fromStart ? at >= from : at > from) && at <= to;
			if (!due)
			{
				continue;
			}
			l.listener.AnimEvent(l.eventName, this);
			if (s.playCount != play || !s.playing)
			{
				return false;
			}
		}
		s.fromStart = false;
		return true;
	}

	private void FireCycle(Runtime s, string animName, int play)
	{
		foreach (Listener l in s.cycles.ToArray())
		{
			if (l.animName != animName)
			{
				continue;
			}
			l.listener.AnimCycleEvent(animName, this);
			if (s.playCount != play)
			{
				return;
			}
		}
	}
}
