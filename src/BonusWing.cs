// Written from its callers: a flapping wing sprite; swings its local z rotation and reports its current swing speed (degrees per second).
using UnityEngine;

public class BonusWing : MonoBehaviour
{
	[SerializeField]
	private float amplitude = 20f;

	[SerializeField]
	private float frequency = 2f;

	private float baseAngle;
	private float phase;
	private float lastAngle;

	public float DeltaAngle { get; private set; }

	private void Awake()
	{
		baseAngle = transform.localEulerAngles.z;
		lastAngle = baseAngle;
	}

	private void Update()
	{
		if (Time.deltaTime <= 0f)
		{
			return;
		}
		phase += Time.deltaTime * frequency * 2f * Mathf.PI;
		float angle = baseAngle + Mathf.Sin(phase) * amplitude;
		DeltaAngle = (angle - lastAngle) / Time.deltaTime;
		lastAngle = angle;
		transform.localRotation = Quaternion.Euler(0f, 0f, angle);
	}
}
