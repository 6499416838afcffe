// Written from its callers: swings a market marker like a pendulum: the weight hangs below it, lags when the marker moves, and the marker turns toward it.
using UnityEngine;

public class MarketItemAnimation : MonoBehaviour
{
	public Transform weight;

	[SerializeField] float gravity = 20f;
	[SerializeField] float damping = 1.5f;

	Vector3 previous;
	float length;
	float lastTime = -1f;

	// Starts the swing from the weight's current place.
	public void Init()
	{
		previous = weight.position;
		length = Vector3.Distance(transform.position, weight.position);
		lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (weight == null || lastTime < 0f || length <= 0f)
			return;
		// Real time, so the swing goes on while the market has the game paused.
		float dt = Mathf.Min(0.05f, Time.realtimeSinceStartup - lastTime);
		lastTime = Time.realtimeSinceStartup;
		Vector3 anchor = transform.position;
		Vector3 p = weight.position;
		Vector3 next = p + (p - previous) * Mathf.Max(0f, 1f - damping * dt) + -Vector3.up * gravity * dt * dt;
		Vector3 dir = next - anchor;
		dir.z = 0f;
		if (dir.sqrMagnitude < 1e-8f)
			dir = -Vector3.up;
		next = anchor + dir.normalized * length;
		previous = p;
		transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(dir.x, -dir.y) * Mathf.Rad2Deg);
		weight.position = next;
	}
}
