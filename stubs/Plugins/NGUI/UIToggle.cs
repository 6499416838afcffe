// Stand-in for NGUI's UIToggle: on/off state that flips on click; turning one on turns off the others of its group; runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mIsActive; }
		set { if (group == 0 || value || optionCanBeNone || !mStarted) Set(value); }
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		mIsActive = startsActive;
		mStarted = true;
		if (activeSprite != null)
			activeSprite.alpha = mIsActive ? 1f : 0f;
		UIToggle before = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = before;
	}

	void OnClick()
	{
		if (enabled)
			value = !value;
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null)
				activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mIsActive == state)
			return;
		if (group != 0 && state)
		{
			for (int i = 0, imax = list.Count; i < imax; )
			{
				UIToggle cb = list[i];
				if (cb != this && cb.group == group)
					cb.Set(false);
				if (list.Count != imax)
				{
					imax = list.Count;
					i = 0;
				}
				else
				{
					++i;
				}
			}
		}
		mIsActive = state;
		// Alpha is set at once, where NGUI fades the active sprite with a short tween unless
		// instantTween is set.
		if (activeSprite != null)
			activeSprite.alpha = state ? 1f : 0f;
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}
