/*
 * Pulses the scale with an undamped spring: velocity gains 1% of the gap to 0.9 each frame, so the
 * scale swings roughly between 0.8 and 1.0.
 */
using UnityEngine;

public class RaysPulse : MonoBehaviour {

    private float scaleVelocity = 0.0f;
    private float scale = 0.8f;
    private float targetScale = 0.9f;

	void Update ()
    {
        scaleVelocity += (targetScale - scale) * 0.01f;
        scale += scaleVelocity;
        transform.localScale = new Vector3(scale, scale);
    }
}
