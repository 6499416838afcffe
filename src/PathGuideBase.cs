// Written from its callers: a path a devil sheep follows in the Hermes battle; the base path is a straight line shaped by an easing curve.
using UnityEngine;

public class PathGuideBase : MonoBehaviour
{
	[HideInInspector]
	public Cmp_BattleCameraSticker cameraStriker;

	[SerializeField]
	private float duration = 0.5f;

	public float Duration
	{
		get { return duration; }
	}

	public virtual Vector3 Evaluate(Vector3 from, Vector3 to, float t)
	{
		return Vector3.Lerp(from, to, Mathf.SmoothStep(0f, 1f, t));
	}
}
