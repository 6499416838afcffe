/*
 * Supplies the camera position and zoom that follow this object's parent during a battle.
 * Initialize records the camera's current position so that GetCameraTransformation can ease from
 * that offset to the target along the interpolation curve. After that it tracks root plus
 * currentOffset directly. The output y is never below minYpos. On Lose the easing restarts from
 * the camera's current spot with zero offset, and the floor rises to the camera's height. Nothing
 * is written until LevelStart sets isPlaying.
 */
using UnityEngine;

public class Cmp_BattleCameraSticker : Cmp_CameraStickerBase, IMainThread, IBattleGermesListener
{
	public const float CAMERA_ORTHTOSIZE = 7f;

	public Vector3 offset;

	private Vector3 currentOffset;

	[SerializeField]
	private float followSpeed = 5f;

	public AnimationCurve interpolation;

	[SerializeField]
	private float zoomFactor = 1f;

	private float interpolationTime;

	private float orthoSize_to;

	private float orthoSize_from;

	private Vector3 cmPos_from;

	private Camera cam;

	private Transform camTransform;

	private Transform rootTransform;

	private Vector3 initOffset;

	private bool isPlaying;

	private bool initOffsetNull;

	private bool yLock;

	private float minYpos;

	public Cmp_BattleCameraSticker()
	{
	}

	public override void Initialize(bool firstInit)
	{
		base.Initialize(firstInit);
		if (firstInit)
		{
			this.cam = Camera.mainCamera;
			this.camTransform = this.cam.transform;
			MainThread.GetInstance().AddListener(this);
			this.rootTransform = base.transform.parent;
			Cmp_BattleGermesGame.Instance.AddListener(this);
		}
		this.cmPos_from = this.camTransform.position;
		if (this.initOffsetNull)
		{
			this.initOffset = Vector3.zero;
		}
		else
		{
			// The gap between the camera and its target shrinks to zero as the curve advances, so
			// the camera glides instead of jumping.
			this.initOffset = this.cmPos_from - (this.rootTransform.position + this.offset);
		}
		this.orthoSize_to = this.zoomFactor;
		this.interpolationTime = 0f;
		this.currentOffset = this.offset;
		// Matches the value of CAMERA_ORTHTOSIZE, so the initial y floor equals that value.
		this.minYpos = 7f;
	}

	public override void GetCameraTransformation(ref Vector2 position, ref Quaternion rotation, ref float ZoomFactor)
	{
		if (!this.isPlaying)
		{
			return;
		}
		Vector3 a = this.rootTransform.position + this.currentOffset;
		a.z = this.cmPos_from.z;
		float deltaTime = Time.deltaTime;
		Vector3 vector = Vector3.zero;
		if (this.interpolationTime < 1f)
		{
			// followSpeed is in seconds for a full ease. With 5 at 60 fps, each frame adds 1/300,
			// reaching 1 after 5 seconds.
			this.interpolationTime += deltaTime / this.followSpeed;
			Vector3 a2 = Vector3.Lerp(this.initOffset, Vector3.zero, this.interpolation.Evaluate(this.interpolationTime));
			vector = a2 + a;
		}
		else
		{
			vector = a;
		}
		if (vector.y < this.minYpos || this.yLock)
		{
			vector.y = this.minYpos;
		}
		// Assigning to a Vector2 drops z; the z set from cmPos_from only matters for the
		// calculations above.
		position = vector;
		ZoomFactor = this.orthoSize_to;
		rotation = Quaternion.identity;
	}

	public void ChangeZoomFactor(float factor)
	{
		this.orthoSize_to = factor;
	}

	public void LevelStart()
	{
		this.isPlaying = true;
	}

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

	public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
	{
		if (battleEvent == Cmp_BattleGermesGame.BattleEvent.Lose)
		{
			// The ease restarts from where the camera is now toward the root with no offset.
			this.initOffset = this.camTransform.position - this.rootTransform.position;
			this.currentOffset = Vector3.zero;
			this.interpolationTime = 0f;
			// Raising the floor to the current height means the camera no longer moves downward
			// after a loss.
			this.minYpos = this.camTransform.position.y;
		}
	}
}
