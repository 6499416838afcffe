/*
 * Places the main camera for the start menu at a fixed offset from this object, with its height
 * taken from the ground plus the shared offset. Afterwards it reports a camera position that
 * follows only this object's x, keeps that height and uses a fixed zoom.
 */
using UnityEngine;

/// <summary>
/// Управление камерой в стартовом меню
/// </summary>
public class Cmp_StartCameraSticker : Cmp_CameraStickerBase
{
    private float offsetX;
    private float offsetY;

    private Transform selfTransform;

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        selfTransform = transform;
        offsetY = Ground.GetInstance().GetHeighGround() + CameraControllerNew.OFFSET_FROM_SOLRIZO.y;
        offsetX = CameraControllerNew.OFFSET_FROM_SOLRIZO.x;

        Vector3 pos = CameraControllerNew.OFFSET_FROM_SOLRIZO;
        pos.x += selfTransform.position.x;
        pos.y = offsetY;

        Camera.mainCamera.transform.position = pos;
        Debug.Log("CAMERASTICKER:" + Camera.mainCamera.transform.position);
        CameraControllerNew.Instance.SetState(CameraControllerState.NoLerp);
    }

    public override void GetCameraTransformation(ref Vector2 position, ref Quaternion rotation, ref float ZoomFactor)
    {
        position.x = selfTransform.position.x + offsetX;
        position.y = offsetY;
        // Rotation is left as the caller passed it.
        ZoomFactor = 0.98f;
    }
}
