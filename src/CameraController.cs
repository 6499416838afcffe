/*
 * Eases a camera toward a followed point plus a stored offset; MoveCameraTo must be called every
 * frame to keep it moving.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve m_curve;
    private Camera m_camera;
    private Transform m_cameraTransform;
    private Vector3 m_displacement;

    private void Start()
    {
        this.m_camera = base.gameObject.GetComponent<Camera>();
        this.m_cameraTransform = this.m_camera.transform;
    }

    public void MoveCameraTo(Vector3 position)
    {
        Vector3 vector = position + this.m_displacement;
        Vector3 vector2 = vector - this.m_cameraTransform.position;
        float magnitude = vector2.magnitude;
        // The curve turns the remaining distance into a speed; the step is capped at that distance
        // so it never overshoots, e.g. distance 2 with a step of 3 moves exactly 2.
        float num2 = this.m_curve.Evaluate(magnitude) * Time.deltaTime;
        if (num2 > magnitude)
        {
            num2 = magnitude;
        }
        this.m_cameraTransform.position += num2 * vector2.normalized;
    }

    public void SetDisplacement(Vector3 displacement)
    {
        this.m_displacement = displacement;
    }
}
