/*
 * Base for camera stickers: each Initialize sets the controller's Lerp state, a re-initialisation
 * also becomes currentCameraSticker, and the default transformation changes nothing.
 */
using UnityEngine;

public class Cmp_CameraStickerBase : ComponentBase {
	
	public static Cmp_CameraStickerBase currentCameraSticker = null;

	public override void Initialize( bool firstInit )
	{
		if( !firstInit )
		{
			currentCameraSticker = this;
		}

		CameraControllerNew.Instance.SetState( CameraControllerState.Lerp );
	}

    //computing changes
    public virtual void GetCameraTransformation( ref Vector2 position, ref Quaternion rotation, ref float ZoomFactor )
    {
    }
}
