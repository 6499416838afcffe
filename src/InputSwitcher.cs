// Written from its callers: one pointer for touch and mouse; a touch is used when there is one, the mouse otherwise.
using UnityEngine;

public static class InputSwitcher
{
	private static bool HasTouch(int index)
	{
		return Input.touchCount > index;
	}

	public static bool GetPointerDown(int index)
	{
		if (HasTouch(index))
		{
			return Input.GetTouch(index).phase == TouchPhase.Began;
		}
		return Input.GetMouseButtonDown(index);
	}

	public static bool GetPointerUp(int index)
	{
		if (HasTouch(index))
		{
			TouchPhase phase = Input.GetTouch(index).phase;
			return phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
		}
		return Input.GetMouseButtonUp(index);
	}

	public static Vector3 GetPointerPosition(int index)
	{
		if (HasTouch(index))
		{
			Vector2 p = Input.GetTouch(index).position;
			return new Vector3(p.x, p.y, 0f);
		}
		return Input.mousePosition;
	}
}
