// Stand-in for NGUI's UIPanel and UIDraggablePanel: the panel keeps its alpha; the draggable panel moves its content as it is
// dragged and returns it to where it started.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] protected float mAlpha = 1f;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

// The start position recorded on first use is the reset position; a drag moves the content by the finger's movement, one
// screen pixel a unit of the panel's space, as NGUI's pixel-perfect root lays it out.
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

	void OnDrag(Vector2 delta)
	{
		RecordStart();
		transform.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	public void ResetPosition()
	{
		RecordStart();
		transform.localPosition = mStartPos;
	}
}
