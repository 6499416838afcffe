// Stand-in for NGUI's UIPanel and UIDraggablePanel: the panel keeps its alpha; the draggable panel returns its content to where it started.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] protected float mAlpha = 1f;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

// Nothing drags in the stand-in, so the start position recorded on first use is the reset position.
public class UIDraggablePanel : MonoBehaviour
{
	bool mHasStart;
	Vector3 mStartPos;

	void Awake()
	{
		RecordStart();
	}

	void RecordStart()
	{
		if (mHasStart)
			return;
		mHasStart = true;
		mStartPos = transform.localPosition;
	}

	public void ResetPosition()
	{
		RecordStart();
		transform.localPosition = mStartPos;
	}
}
