// Stand-in for ex2D 1.x's sprite animation (exSpriteAnimClip, exSpriteAnimState, exSpriteAnimation): named clips of atlas frames played on the exSprite over Time.deltaTime, with clip events sent as messages and the stop action applied at the end.
using System.Collections.Generic;
using ex2D;
using UnityEngine;

public class exSpriteAnimClip : ScriptableObject
{
	public enum StopAction { DoNothing, DefaultSprite, Hide, Destroy }

	[System.Serializable]
	public class FrameInfo
	{
		public float length;
		public exAtlas atlas;
		public int index;
	}

	[System.Serializable]
	public class EventInfo
	{
		public enum ParamType { None, String, Float, Int, Bool, Object }

		public float time;
		public string methodName;
		public ParamType paramType = ParamType.None;
		public string stringParam;
		public float floatParam;
		public int intParam;
		public bool boolParam;
		public Object objectParam;
		public SendMessageOptions msgOptions = SendMessageOptions.RequireReceiver;

		public object Param
		{
			get
			{
				switch (paramType)
				{
				case ParamType.String: return stringParam;
				case ParamType.Float: return floatParam;
				case ParamType.Int: return intParam;
				case ParamType.Bool: return boolParam;
				case ParamType.Object: return objectParam;
				default: return null;
				}
			}
		}
	}

	public WrapMode wrapMode = WrapMode.Once;
	public StopAction stopAction = StopAction.DoNothing;
	public float speed = 1f;
	public List<FrameInfo> frameInfos = new List<FrameInfo>();
	public List<EventInfo> eventInfos = new List<EventInfo>();

	public float length
	{
		get
		{
			float t = 0f;
			foreach (FrameInfo fi in frameInfos)
				t += fi.length;
			return t;
		}
	}
}

public class exSpriteAnimState
{
	public string name;
	public exSpriteAnimClip clip;
	public WrapMode wrapMode;
	public exSpriteAnimClip.StopAction stopAction;
	public float length;
	public float speed;
	public float time;
	public List<float> frameTimes = new List<float>();

	public exSpriteAnimState(exSpriteAnimClip _animClip)
	{
		clip = _animClip;
		name = _animClip.name;
		wrapMode = _animClip.wrapMode;
		stopAction = _animClip.stopAction;
		speed = _animClip.speed;
		float t = 0f;
		foreach (exSpriteAnimClip.FrameInfo fi in _animClip.frameInfos)
		{
			t += fi.length;
			frameTimes.Add(t);
		}
		length = t;
	}
}

public class exSpriteAnimation : MonoBehaviour
{
	public exSpriteAnimClip defaultAnimation;
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public bool playAutomatically = false;

	bool initialized;
	bool playing;
	exSpriteAnimState curAnimation;
	Dictionary<string, exSpriteAnimState> nameToState;
	exSprite sprite;
	exAtlas defaultAtlas;
	int defaultIndex;

	void Awake()
	{
		Init();
		if (playAutomatically && defaultAnimation != null)
			Play(defaultAnimation.name);
	}

	void Init()
	{
		if (initialized)
			return;
		initialized = true;
		FindSprite();
		nameToState = new Dictionary<string, exSpriteAnimState>();
		if (defaultAnimation != null)
			nameToState[defaultAnimation.name] = new exSpriteAnimState(defaultAnimation);
		foreach (exSpriteAnimClip clip in animations)
			if (clip != null && !nameToState.ContainsKey(clip.name))
				nameToState[clip.name] = new exSpriteAnimState(clip);
	}

	// The sprite's image when it is first found is the one DefaultSprite goes back to.
	exSprite FindSprite()
	{
		if (sprite == null)
		{
			sprite = GetComponent<exSprite>();
			if (sprite != null)
			{
				defaultAtlas = sprite.atlas;
				defaultIndex = sprite.index;
			}
		}
		return sprite;
	}

	public exSpriteAnimState GetAnimation(string _name)
	{
		Init();
		exSpriteAnimState state;
		if (_name == null)
			return null;
		if (nameToState.TryGetValue(_name, out state))
			return state;
		// Clips added to the lists after Awake (as scenes built in code do) get their state on first use.
		if (defaultAnimation != null && defaultAnimation.name == _name)
			return nameToState[_name] = new exSpriteAnimState(defaultAnimation);
		foreach (exSpriteAnimClip clip in animations)
			if (clip != null && clip.name == _name)
				return nameToState[_name] = new exSpriteAnimState(clip);
		return null;
	}

	public exSpriteAnimState GetCurrentAnimation()
	{
		return curAnimation;
	}

	public void Play(string _name)
	{
		Play(_name, 0);
	}

	public void Play(string _name, int _index)
	{
		curAnimation = GetAnimation(_name);
		if (curAnimation == null)
			return;
		if (_index == 0)
			curAnimation.time = 0f;
		else if (_index > 0 && _index < curAnimation.frameTimes.Count)
			curAnimation.time = curAnimation.frameTimes[_index - 1];
		playing = true;
		ShowFrame(curAnimation);
	}

	public void Stop()
	{
		if (curAnimation == null)
		{
			playing = false;
			return;
		}
		exSpriteAnimClip.StopAction stopAction = curAnimation.stopAction;
		curAnimation.time = 0f;
		curAnimation = null;
		playing = false;
		switch (stopAction)
		{
		case exSpriteAnimClip.StopAction.DefaultSprite:
			if (sprite != null)
				sprite.SetSprite(defaultAtlas, defaultIndex);
			break;
		case exSpriteAnimClip.StopAction.Hide:
			if (sprite != null)
				sprite.enabled = false;
			break;
		case exSpriteAnimClip.StopAction.Destroy:
			Destroy(gameObject);
			break;
		}
	}

	public void Pause()
	{
		playing = false;
	}

	public void Resume()
	{
		if (curAnimation != null)
			playing = true;
	}

	public bool IsPlaying(string _name = "")
	{
		if (string.IsNullOrEmpty(_name))
			return enabled && playing;
		return enabled && playing && curAnimation != null && curAnimation.name == _name;
	}

	// Shows one frame of a clip without playing it.
	public void SetFrame(string _name, int _index)
	{
		exSpriteAnimState state = GetAnimation(_name);
		if (state == null || _index < 0 || _index >= state.clip.frameInfos.Count || FindSprite() == null)
			return;
		exSpriteAnimClip.FrameInfo fi = state.clip.frameInfos[_index];
		sprite.SetSprite(fi.atlas, fi.index);
	}

	void Update()
	{
		if (!playing || curAnimation == null)
			return;
		exSpriteAnimState state = curAnimation;
		float from = state.time;
		state.time += Time.deltaTime * state.speed;
		if ((state.wrapMode == WrapMode.Once || state.wrapMode == WrapMode.Default)
			&& ((state.speed > 0f && state.time >= state.length) || (state.speed < 0f && state.time <= 0f)))
		{
			state.time = Mathf.Clamp(state.time, 0f, state.length);
			ShowFrame(state);
			TriggerEvents(state, from, state.time);
			if (curAnimation == state)
				Stop();
			return;
		}
		ShowFrame(state);
		TriggerEvents(state, from, state.time);
	}

	void ShowFrame(exSpriteAnimState state)
	{
		if (FindSprite() == null || state.frameTimes.Count == 0)
			return;
		float t = exClipTime.Wrap(state.time, state.length, state.wrapMode);
		int i = 0;
		while (i < state.frameTimes.Count - 1 && t >= state.frameTimes[i])
			i++;
		exSpriteAnimClip.FrameInfo fi = state.clip.frameInfos[i];
		sprite.SetSprite(fi.atlas, fi.index);
	}

	// Sends every event whose time was passed going forward from 'from' to 'to'; an event at the clip's end fires when the end is reached.
	void TriggerEvents(exSpriteAnimState state, float from, float to)
	{
		if (to <= from || state.clip.eventInfos.Count == 0)
			return;
		float len = state.length;
		List<float> times = new List<float>();
		List<exSpriteAnimClip.EventInfo> events = new List<exSpriteAnimClip.EventInfo>();
		if (state.wrapMode == WrapMode.Loop || state.wrapMode == WrapMode.PingPong)
		{
			float period = state.wrapMode == WrapMode.Loop ? len : 2f * len;
			if (period <= 0f)
				return;
			for (int k = (int)Mathf.Floor(from / period); k <= (int)Mathf.Floor(to / period); k++)
				foreach (exSpriteAnimClip.EventInfo e in state.clip.eventInfos)
				{
					Collect(k * period + e.time, e, from, to, times, events);
					if (state.wrapMode == WrapMode.PingPong && e.time < len)
						Collect(k * period + 2f * len - e.time, e, from, to, times, events);
				}
		}
		else
		{
			foreach (exSpriteAnimClip.EventInfo e in state.clip.eventInfos)
				if ((e.time >= from && e.time < to) || (e.time == len && from < len && to >= len))
				{
					times.Add(e.time);
					events.Add(e);
				}
		}
		for (int i = 0; i < events.Count; i++)
		{
			if (curAnimation != state)
				return;
			if (!string.IsNullOrEmpty(events[i].methodName))
				gameObject.SendMessage(events[i].methodName, events[i].Param, events[i].msgOptions);
		}
	}

	static void Collect(float at, exSpriteAnimClip.EventInfo e, float from, float to, List<float> times, List<exSpriteAnimClip.EventInfo> events)
	{
		if (at < from || at >= to)
			return;
		int i = times.Count;
		while (i > 0 && times[i - 1] > at)
			i--;
		times.Insert(i, at);
		events.Insert(i, e);
	}
}
