// Written from its callers: drops a coin at its emit point every emit distance travelled while emitting; the distance can be scaled or replaced for a while.
using UnityEngine;

public class Cmp_CoinEmitter : MonoBehaviour
{
	[SerializeField]
	private float emitDistance = 2f;

	/// <summary>
	/// -1 means nothing is saved. A value of 0 or more is the distance to restore.
	/// </summary>
	private float savedDistance = -1f;
	private float multiplyer = 1f;
	private bool emitting;
	private Transform emitPoint;
	private float lastX;

	public void SetEmitPoint(Transform point)
	{
		emitPoint = point;
	}

	/// <summary>
	/// Setting a distance directly clears any saved one, so a later revert does nothing.
	/// </summary>
	public void SetEmitDistance(float distance)
	{
		emitDistance = distance;
		savedDistance = -1f;
	}

	public float GetEmitDistance()
	{
		// While a temporary distance is active, the saved original is reported, not the temporary
		// one.
		return savedDistance >= 0f ? savedDistance : emitDistance;
	}

	public void SetEmitDistanceTemporary(float distance)
	{
		// Only the first temporary call saves the original. Repeated calls keep it, so one revert
		// goes back to the value set before them.
		if (savedDistance < 0f)
		{
			savedDistance = emitDistance;
		}
		emitDistance = distance;
	}

	public void RevertEmitDistance()
	{
		if (savedDistance >= 0f)
		{
			emitDistance = savedDistance;
			savedDistance = -1f;
		}
	}

	public void EmitDistanceMultiplyer(float value)
	{
		multiplyer = value;
	}

	public void EmitStart()
	{
		// lastX is taken only on a fresh start, so calling EmitStart again while emitting does not
		// reset the spacing.
		if (!emitting)
		{
			emitting = true;
			lastX = Point.position.x;
		}
	}

	public void EmitStop()
	{
		emitting = false;
	}

	private Transform Point
	{
		get { return emitPoint != null ? emitPoint : transform; }
	}

	private void Update()
	{
		if (!emitting)
		{
			return;
		}
		// Only x travel counts. With a distance of 2 and a multiplier of 1.5, a coin drops every 3
		// units. At most one coin falls per frame, with the next spacing measured from that point.
		float step = emitDistance * multiplyer;
		if (step <= 0f)
		{
			return;
		}
		Vector3 pos = Point.position;
		if (Mathf.Abs(pos.x - lastX) >= step)
		{
			lastX = pos.x;
			PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/Coin", pos, Quaternion.identity, null);
		}
	}
}
