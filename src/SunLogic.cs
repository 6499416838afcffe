// Written from its callers: the stadium sun; rises to its top position or sets below the horizon over a given time.
using UnityEngine;

/// <summary>
/// Moves the sun linearly between its starting local position, captured in Awake, and a point
/// downOffset below it. Up and Down start a move from wherever the sun is now, and Update steps it
/// each frame until it arrives. Refresh snaps it back up at once.
/// </summary>
public class SunLogic : MonoBehaviour
{
	[SerializeField] private float downOffset = -15f;

	private Vector3 upLocal;
	private Vector3 from;
	private Vector3 to;
	private float time;
	private float duration;

	public static SunLogic Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
		upLocal = transform.localPosition;
		from = to = upLocal;
	}

	public void Refresh()
	{
		from = to = upLocal;
		transform.localPosition = upLocal;
	}

	public void Up(float changeTime)
	{
		MoveTo(upLocal, changeTime);
	}

	public void Down(float changeTime)
	{
		MoveTo(upLocal + new Vector3(0f, downOffset, 0f), changeTime);
	}

	private void MoveTo(Vector3 target, float changeTime)
	{
		from = transform.localPosition;
		to = target;
		time = 0f;
		// The floor keeps time / duration from dividing by zero, so a zero or negative changeTime
		// finishes on the next frame.
		duration = Mathf.Max(changeTime, 0.00001f);
	}

	private void Update()
	{
		if (from == to)
		{
			return;
		}
		time = Mathf.Min(duration, time + Time.deltaTime);
		transform.localPosition = Vector3.Lerp(from, to, time / duration);
		if (time >= duration)
		{
			// Making from equal to makes Update return early until the next MoveTo.
			from = to;
		}
	}
}
