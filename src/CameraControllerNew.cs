/*
 * Drives the main orthographic camera in LateUpdate. It takes a position, rotation and zoom either
 * from the current camera sticker or from the last cached targets, smooths them in the Default
 * state, clamps the view vertically and publishes the result through the static cameraPosition and
 * cameraSize. Zoom is a multiplier of a base orthographic size of 7. The instance registers with
 * MainThread as a listener, and its LevelStart calls Reset.
 */
using UnityEngine;

public class CameraControllerNew : MonoBehaviour, IMainThread
{
	/// <summary>
	/// Reset stores this into the 2D target, so its z is dropped; LateUpdate always places the
	/// camera at z = -10.
	/// </summary>
	public static readonly Vector3 OFFSET_FROM_SOLRIZO = new Vector3(7f, 3.8f, -10f);
    private const float ORTHO_SIZE = 7f;
    private const float ORTHO_MAX_MULTI = 1.5f;
    private const float GROUND_OFFSET = 6f;
    private static CameraControllerNew instance;
    protected CameraControllerState state;
    private float positionVel;
    private float rotationVel;
    private float zoomVel;
    public static bool ListenStickers = true;
    private const float topCamY = 25f;
    private const float bottomCamY = -1f;

    private Transform selfTransform;
    [SerializeField]
    private Camera cam;

    static CameraControllerNew()
    {
        cameraSize = ORTHO_SIZE;
    }

    void Awake()
    {
        // The last instance to wake wins; Instance stays null until an Awake has run.
        CameraControllerNew.instance = this;
        this.selfTransform = base.transform;
        this.Reset();
    }

    void Start()
    {
        MainThread.GetInstance().AddListener(this);
    }

    void Reset()
    {
        this.positionVel = 0f;
        this.rotationVel = 0f;
        this.zoomVel = 0f;
        CameraControllerNew.ListenStickers = true;
        this.targetPosition = OFFSET_FROM_SOLRIZO;
        this.targetRotation = Quaternion.identity;
        this.targetZoom = 1f;
        Cmp_CameraStickerBase.currentCameraSticker = null;
        this.LateUpdate();
        Cmp_CameraSticker.shiftXWeightVel = 1f;
    }

    private Vector2 targetPosition = Vector2.zero;
    private Quaternion targetRotation = Quaternion.identity;
    private float targetZoom = 1f;

	void LateUpdate()
    {
        // Outside level 0, once the in-game tooltip is passed, the camera freezes and nothing is
        // updated, including the static values.
        if (LevelControl.Instance.currentLevel != 0 && LevelInGameTooltip.isPass)
        {
            return;
        }
        Cmp_CameraStickerBase currentCameraSticker = Cmp_CameraStickerBase.currentCameraSticker;
        Vector2 position = this.selfTransform.position;
        Quaternion rotation = this.selfTransform.rotation;
        // Current zoom as a multiplier, e.g. an orthographic size of 10.5 gives 1.5.
        float num = this.cam.orthographicSize / ORTHO_SIZE;
        Vector2 position2 = position;
        Quaternion rotation2 = rotation;
        float zoom = num;

        if (CameraControllerNew.ListenStickers && currentCameraSticker != null)
        {
            // The sticker starts from the current transform values and may overwrite them; the
            // result is cached so the camera holds it once stickers are ignored or cleared.
            currentCameraSticker.GetCameraTransformation(ref position2, ref rotation2, ref zoom);
            this.targetPosition = position2;
            this.targetRotation = rotation2;
            this.targetZoom = zoom;
        }
        else
        {
            position2 = this.targetPosition;
            rotation2 = this.targetRotation;
            zoom = this.targetZoom;
        }

		Vector3 targetPos = position2;
        Quaternion targetRot = rotation2;
		float targetSize = zoom * ORTHO_SIZE;

        // Only Default smooths; any other state applies the sticker or cached values directly,
        // without the vertical clamp.
        switch (this.state)
        {
            case CameraControllerState.Default:
                {
                    float velocityCoef = PlayerVelocityInfo.Instance.VelocityCoef;
                    float t = Time.deltaTime * 5;
                    // Vertical speed chases the gap to the target, amplified by player velocity,
                    // and eases at a rate of 5·deltaTime.
                    this.positionVel = Mathf.Lerp(this.positionVel, (position2.y - position.y) * (1f + velocityCoef * 0.5f), t);
                    this.rotationVel = Mathf.Lerp(this.rotationVel, rotation2.eulerAngles.z - rotation.eulerAngles.z, t);
                    this.zoomVel = Mathf.Lerp(this.zoomVel, zoom - num, t);

                    // x snaps to the target; y blends the target with the speed-integrated current
                    // y using weight min(1, 0.25 + velocityCoef), so at coefficient 0 it is 75%
                    // target, and at 0.75 or more it moves purely by speed.
                    Vector2 vector3 = Vector2.Lerp(position2, new Vector2(position2.x, position.y + this.positionVel * Time.deltaTime), Mathf.Min(1f, 0.25f + velocityCoef));
                    targetPos = new Vector3(vector3.x, vector3.y);

                    // Size also eases through zoomVel and never drops below 1.5 units.
                    targetSize = Mathf.Max(ORTHO_MAX_MULTI, ORTHO_SIZE * (num + this.zoomVel * Time.deltaTime));

					// Keeps the view's top edge at or below y 25 and its bottom at or above y -1,
					// e.g. size 7 at y 20 moves to 18; above size 13 both clamps fire, and the
					// bottom one, applied last, wins.
					if (targetPos.y + targetSize > topCamY)
                    {
						targetPos.y = topCamY - targetSize;
                    }
					if (targetPos.y - targetSize < bottomCamY)
                    {
						targetPos.y = bottomCamY + targetSize;
                    }
                    targetRot = Quaternion.Slerp(rotation, rotation2, Time.deltaTime);
                    break;
                }

        }

		targetPos.z = -10;
        base.transform.position = targetPos;
        base.transform.rotation = targetRot;

        cam.orthographicSize = targetSize;

		cameraPosition = targetPos;
		cameraSize = targetSize;
    }

	public static Vector3 cameraPosition { get; private set; }
	public static float cameraSize { get; private set; }
	public Camera Camera { get { return cam; } }

    public Vector3 GetMinLeftPosition()
    {
		return new Vector3(cameraPosition.x - 10.5f * cam.aspect, cameraPosition.y - 10.5f, cameraPosition.z + cam.farClipPlane);
    }

    public void SetState(CameraControllerState cameraState)
    {
        state = cameraState;
    }

    public static CameraControllerNew Instance
    {
        get { return instance; }
    }

    public static float MinY
    {
        get
        {
            return Ground.GetInstance().GetHeighGround() + GROUND_OFFSET;
        }
    }

    #region IMainThread Members

    public void LevelStart()
    {
        this.Reset();
    }

    // end level
    public void LevelEnd()
    {
    }

    public void PlayerDeath()
    {
    }

    public void PlayerFinish()
    {
    }

    public void PlayerDeathStart()
    {
    }
    #endregion

}
