// Stand-in for NGUI's UITweener, TweenAlpha and TweenTransform: tweens advance in Update over the simulated clock and write their values each step.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public bool steeperCurves = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;

	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	void Start()
	{
		Update();
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime)
			return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
				mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			UITweener before = current;
			current = this;
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			current = before;
			if (duration == 0f || (mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
				enabled = false;
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn)
		{
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
			if (steeperCurves)
				val *= val;
		}
		else if (method == Method.EaseOut)
		{
			val = Mathf.Sin(0.5f * Mathf.PI * val);
			if (steeperCurves)
			{
				val = 1f - val;
				val = 1f - val * val;
			}
		}
		else if (method == Method.EaseInOut)
		{
			const float pi2 = Mathf.PI * 2f;
			val = val - Mathf.Sin(val * pi2) / pi2;
			if (steeperCurves)
			{
				val = val * 2f - 1f;
				float sign = Mathf.Sign(val);
				val = 1f - Mathf.Abs(val);
				val = 1f - val * val;
				val = sign * val * 0.5f + 0.5f;
			}
		}
		else if (method == Method.BounceIn)
		{
			val = BounceLogic(val);
		}
		else if (method == Method.BounceOut)
		{
			val = 1f - BounceLogic(1f - val);
		}
		// The eased value goes straight to OnUpdate; NGUI also passes it through the tweener's
		// animationCurve, which this stub lacks.
		OnUpdate(val, isFinished);
	}

	static float BounceLogic(float val)
	{
		if (val < 0.363636f)
			val = 7.5685f * val * val;
		else if (val < 0.727272f)
			val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
		else if (val < 0.90909f)
			val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
		else
			val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
		return val;
	}

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward)
			mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void Reset()
	{
		mStarted = false;
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

// Fades the panel on its object, or else the first widget on it or below it.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIPanel mPanel;
	UIWidget mWidget;
	bool mCached;

	void Cache()
	{
		if (mCached)
			return;
		mCached = true;
		mPanel = GetComponent<UIPanel>();
		if (mPanel == null)
			mWidget = GetComponentInChildren<UIWidget>();
	}

	public float alpha
	{
		get
		{
			Cache();
			if (mWidget != null)
				return mWidget.alpha;
			if (mPanel != null)
				return mPanel.alpha;
			return 0f;
		}
		set
		{
			Cache();
			if (mWidget != null)
				mWidget.alpha = value;
			else if (mPanel != null)
				mPanel.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}
}

// Moves, turns and scales its object from one transform to another (from its own starting place when from is unset).
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;
	public bool parentWhenFinished = false;

	Transform mTrans;
	Vector3 mPos;
	Quaternion mRot;
	Vector3 mScale;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null)
			return;
		if (mTrans == null)
		{
			mTrans = transform;
			mPos = mTrans.position;
			mRot = mTrans.rotation;
			mScale = mTrans.localScale;
		}
		if (from != null)
		{
			mTrans.position = from.position * (1f - factor) + to.position * factor;
			mTrans.localScale = from.localScale * (1f - factor) + to.localScale * factor;
			mTrans.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
		}
		else
		{
			mTrans.position = mPos * (1f - factor) + to.position * factor;
			mTrans.localScale = mScale * (1f - factor) + to.localScale * factor;
			mTrans.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
		}
		if (parentWhenFinished && isFinished)
			mTrans.parent = to;
	}
}
