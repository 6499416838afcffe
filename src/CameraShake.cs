/*
 * Layers camera motion on top of a camera transform in each LateUpdate. It combines random jitter
 * from ShakeFactor and from timed thrusts with three spring-damped channels (shake, ground shake
 * and view), which are driven by static targets that any code can set. The channel offsets and
 * angles are summed into the transform's local position and a 2D rotation. The springs advance per
 * frame, not per second, so their feel depends on frame rate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    [SerializeField]
    private Transform cameraTransform;
    [SerializeField]
    private AnimationCurve shakeFadeCurve;
    /// <summary>
    /// Each entry packs one thrust as x = strength, y = elapsed time, z = duration.
    /// </summary>
    private List<Vector3> shakes = new List<Vector3>();
    private CameraShake()
    {
        CameraShake.Instance = this;
    }

    public static float TargetAngle = 0f;
    public static Vector3 TargetOffset = Vector3.zero;
    public static Vector3 TargetGroundShakeOffset = Vector3.zero;
    public static float TargetGroundShakeAngle = 0f;
    public static float TargetViewAngle = 0f;
    #region FlutterHelper methods

    public static CameraShake Instance { get; private set; }

    public float ShakeFactor
    {
        get { return factor; }
        set
        { factor = value; }
    }

    public void Thrust(float factor, float time)
    {
        // Non-positive durations are ignored, which also keeps the elapsed/duration ratio finite.
        if (time > 0f)
        {
            shakes.Add(new Vector3(factor, 0f, time));
        }
        Debug.Log("shakes = " + shakes.Count);
    }

    private void UpdateShake()
    {
        // Spring toward the target: acceleration is 10% of the gap, velocity adds a quarter of it,
        // and the position is damped by 0.9 each frame while the target itself decays by 0.9 per
        // frame.
        shakeAngleAcc = (TargetAngle - shakeAngle) * 0.1f;
        shakeAngleVel += shakeAngleAcc * 0.25f;
        shakeAngle += shakeAngleVel;
        shakeAngle *= 0.9f;

        shakeOffsetAcc = (TargetOffset - shakeOffset) * 0.1f;
        shakeOffsetVel += shakeOffsetAcc * 0.25f;
        shakeOffset += shakeOffsetVel;
        shakeOffset *= 0.9f;

        TargetAngle *= 0.9f;
        TargetOffset *= 0.9f;
    }

    private void UpdateGroundShake()
    {
        groundShakeOffsetAcc = TargetGroundShakeOffset - groundShakeOffset;
        groundShakeOffsetVel += groundShakeOffsetAcc * 0.25f;
        groundShakeOffset += groundShakeOffsetVel;
        groundShakeOffset *= 0.9f;

        groundShakeAcc = TargetGroundShakeAngle - groundShakeAngle;
        groundShakeVel += groundShakeAcc * 0.25f;
        groundShakeAngle += groundShakeVel;
        groundShakeAngle *= 0.9f;

        // Negating the targets every frame makes the ground shake alternate direction as it fades,
        // e.g. 1, -0.9, 0.81.
        TargetGroundShakeOffset *= -0.9f;
        TargetGroundShakeAngle *= -0.9f;
    }

    public static Vector3 TargetViewOffset
    {
        get { return _targetViewOffset; }
        // Setting the offset restarts the ramp that sets how fast the view values decay.
        set { _targetViewOffset = value; _targetViewDelta = 0f;}
    }

    private void UpdateView()
    {
        viewAngleVel = (TargetViewAngle - viewAngle) * 0.01f;
        viewAngle += viewAngleVel;
        // The decay factor is 0.998 - 0.05·delta. The last target update assigns through the
        // TargetViewOffset setter, which resets delta to 0, and it is then raised to 0.1, so the
        // factor settles at 0.993 unless the offset is set again between frames.
        viewAngle *= 0.998f - 0.05f * _targetViewDelta;

        viewOffsetVel = (TargetViewOffset - viewOffset) * 0.01f;
        viewOffset += viewOffsetVel;
        viewOffset *= 0.998f - 0.05f * _targetViewDelta;

        TargetViewAngle *= 0.998f - 0.05f * _targetViewDelta;
        TargetViewOffset *= 0.998f - 0.05f * _targetViewDelta;

        _targetViewDelta += 0.1f;
        _targetViewDelta = Mathf.Min(1f, _targetViewDelta);
    }

    #endregion

    private void LateUpdate()
    {
        Vector3 shake = cameraTransform.localPosition;
        float factor = this.factor * 0.5f;
        shake = new Vector3(UnityEngine.Random.Range(-factor, factor), UnityEngine.Random.Range(-factor, factor), 0f);

        // Iterates backward so RemoveAt does not skip the next thrust. Each thrust's jitter range
        // is scaled by the fade curve at elapsed/duration, and the thrust is dropped once elapsed
        // reaches its duration.
        for (int i = shakes.Count - 1; i >= 0; i--)
        {
            factor = shakes[i].x * 0.5f * this.shakeFadeCurve.Evaluate(shakes[i].y / shakes[i].z);
            shake += new Vector3(UnityEngine.Random.Range(-factor, factor), UnityEngine.Random.Range(-factor, factor), 0);
            shakes[i] = new Vector3(shakes[i].x, shakes[i].y + Time.deltaTime, shakes[i].z);
            if (shakes[i].y >= shakes[i].z)
            {
                shakes.RemoveAt(i);
            }
        }
        // Shrinks the jitter by deltaTime·5, e.g. a factor of 0.9 at 0.02 s per frame.
        shake *= 1f - Time.deltaTime * 5f;

        UpdateShake();
        UpdateGroundShake();
        UpdateView();

        cameraTransform.localPosition = shake + shakeOffset + groundShakeOffset + viewOffset;
        cameraTransform.rotation = Quaternion2DHelper.RotationWithDegrees(shakeAngle + groundShakeAngle + viewAngle);
    }

    private float factor;
    #region Shake
    private float shakeAngle;
    private float shakeAngleVel;
    private float shakeAngleAcc;
    private Vector3 shakeOffset = Vector3.zero;
    private Vector3 shakeOffsetVel = Vector3.zero;
    private Vector3 shakeOffsetAcc = Vector3.zero;
    #endregion
    #region GroundShake
    private float groundShakeAngle;
    private float groundShakeVel;
    private float groundShakeAcc;
    private Vector3 groundShakeOffset = Vector3.zero;
    private Vector3 groundShakeOffsetVel = Vector3.zero;
    private Vector3 groundShakeOffsetAcc = Vector3.zero;
    #endregion
    #region View
    private float viewAngle;
    private float viewAngleVel;
    private float viewAngleAcc;
    private Vector3 viewOffset = Vector3.zero;
    private Vector3 viewOffsetVel = Vector3.zero;
    private Vector3 viewOffsetAcc = Vector3.zero;
    static private Vector3 _targetViewOffset = Vector3.zero;
    static private float _targetViewDelta = 0f;
    #endregion

}
