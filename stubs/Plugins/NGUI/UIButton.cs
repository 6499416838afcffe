// Stand-in for NGUI's UIButton and UIButtonMessage: clicks run the button's onClick list or send the message to the target; colours go to the target widget.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public GameObject tweenTarget;
	public Color disabledColor = Color.grey;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>
	/// Only a disabled colour is kept; NGUI's hover and pressed colours are absent, so hovering or
	/// pressing changes nothing.
	/// </summary>
	Color mColor = Color.white;
	UIWidget mWidget;
	bool mInitDone;

	public Color defaultColor
	{
		get { if (!mInitDone) Init(); return mColor; }
		set { if (!mInitDone) Init(); mColor = value; }
	}

	public bool isEnabled
	{
		get
		{
			if (!enabled)
				return false;
			Collider col = collider;
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value)
				return;
			Collider col = collider;
			if (col != null)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
			else
			{
				enabled = value;
			}
		}
	}

	void Awake()
	{
		if (!mInitDone)
			Init();
	}

	void Init()
	{
		mInitDone = true;
		if (tweenTarget == null)
			tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null)
			mColor = mWidget.color;
	}

	// The colour is applied at once; the stand-in has no colour tween.
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (!mInitDone)
			Init();
		if (mWidget != null)
			mWidget.color = shouldBeEnabled ? mColor : disabledColor;
	}

	void OnClick()
	{
		if (!isEnabled)
			return;
		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	/// <summary>
	/// Only click and double-click triggers are handled; NGUI also sends on hover, press and
	/// release triggers.
	/// </summary>
	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
			Send();
	}

	void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick)
			Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
			return;
		if (target == null)
			target = gameObject;
		if (includeChildren)
		{
			foreach (Transform t in target.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
