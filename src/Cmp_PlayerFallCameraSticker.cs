/*
 * Moves the camera while the player's fall body is active. Initialize records the camera's
 * starting position and the player's offset from the camera. GetCameraTransformation then takes
 * the camera's position, rotation and zoom by reference each call and rewrites them toward the
 * fall body. IsStickToBody chooses between two modes: an eased follow, and a tighter follow. Its
 * setter also switches the camera controller's state between Lerp and NoLerp.
 */
using UnityEngine;

public class Cmp_PlayerFallCameraSticker : Cmp_CameraStickerBase
{
    #region Const
    private const float TIME_ANIMATION = 2.3f;

    private const float MAX_CAMERA_DISPLACMENT_X = 44f;
    private const float MIN_CAMERA_DISPLACMENT_X = 18f;

    private const float CAMERA_LOW_LEVEL_Y = 4f;
    #endregion

    #region Serialize fields
    [SerializeField]
    private AnimationCurve m_curveX;

    [SerializeField]
    private AnimationCurve m_curveY;
    #endregion

    #region Private variables
    private PlayerFall m_playerFall;
    private Transform m_playerFallTrans;

    private float m_heightDisplacment;
    private float m_currentTime;

    private Vector3 m_startPosition;
    private Vector3 m_endPosition;

    private Transform m_cameraTransform;

    private Vector3 pos;

    private bool isStickToFallBody = false;
    #endregion

    #region Override fields
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        if (firstInit)
        {
            m_playerFall = playObject.GetComponent<PlayerFall>();
            m_playerFallTrans = m_playerFall.transform;
        }

        m_cameraTransform = Camera.mainCamera.transform;
        m_currentTime = 0f;
        m_startPosition = m_cameraTransform.position;
        m_endPosition = new Vector3(m_startPosition.x + MIN_CAMERA_DISPLACMENT_X + PlayerVelocityInfo.Instance.VelocityCoef * 26f, CAMERA_LOW_LEVEL_Y, m_startPosition.z);
        // Offset from the camera to the player object at initialization. When the body is level
        // with or ahead of the camera, its x sets how far the camera trails behind the body.
        pos = playObject.transform.position - m_cameraTransform.position;

        // Goes through the setter rather than the field, so every initialization also puts the
        // camera controller back into its Lerp state.
        IsStickToBody = false;
    }

    public override void GetCameraTransformation(ref Vector2 position, ref Quaternion rotation, ref float ZoomFactor)
    {
        Vector2 positionToStuck = (Vector2)m_playerFallTrans.position;

        if (!isStickToFallBody)
        {
            // Lerp by Time.deltaTime closes a fraction of the gap equal to the frame time, e.g.
            // about 0.016 of it at 60 fps, so the approach is gradual and depends on frame rate.
            position.y = Mathf.Lerp(position.y, positionToStuck.y, Time.deltaTime);

            if (position.x > positionToStuck.x)
            {
                position.x = Mathf.Lerp(position.x, positionToStuck.x, Time.deltaTime);
            }
            else
            {
                // When the body is level or ahead, x is not eased. It is placed behind the body by
                // pos.x scaled by the frame time, so x is tied directly to the body.
                position.x = positionToStuck.x - pos.x * Time.deltaTime;
            }

            ZoomFactor = 1;
            rotation = Quaternion.Lerp(rotation, Quaternion.identity, Time.deltaTime);
        }
        else
        {
            // Closes a quarter of the gap on each call, e.g. a gap of 8 shrinks to 6, then 4.5.
            position = position + (positionToStuck - position) * 0.25f;
            // y is not eased here. It snaps to the body's height, clamped from below at
            // CameraControllerNew.MinY.
            position.y = Mathf.Max(CameraControllerNew.MinY, positionToStuck.y);

            ZoomFactor = 1;
            rotation = Quaternion.identity;
        }
    }
    #endregion

    #region Public properties
    public bool IsStickToBody
    {
        set
        {
            isStickToFallBody = value;

            if (isStickToFallBody)
            {
                CameraControllerNew.Instance.SetState(CameraControllerState.NoLerp);
            }
            else
            {
                CameraControllerNew.Instance.SetState(CameraControllerState.Lerp);
            }
        }
    }
    #endregion
}
