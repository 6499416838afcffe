/*
 * Animates one banner title: a text sprite framed by left and right caps, with a centre sprite
 * stretched between them. Show displays the first TittleInfo, sizes the frame to the text, rotates
 * it and plays the show-up interpolation. When that finishes, the remaining infos go to the
 * completion handler. Update keeps the frame fitted to the text, keeps left-aligned banners on
 * screen and hides the banner after its display time.
 */
using UnityEngine;
using System;

public enum TittlePos {
	Center = 1,
	Left = 0,
	LeftTop = 2
}

public class Tittle : MonoBehaviour, IInterpolationListener {

	[SerializeField]
	protected Interpolator showInter;
	[SerializeField]
	protected Interpolator hideInter;

	[SerializeField]
	protected exSpriteFont textSprite;
	[SerializeField]
	protected exSprite left;
	[SerializeField]
	protected exSprite right;

	[SerializeField]
	protected bool needScaleControl = true;
	[SerializeField]
	protected bool needHideTime = true;

	[SerializeField]
	protected Camera thisCamera;

	protected exSprite center;

	protected Vector3 startPos;
	protected Mesh textMesh;
	protected Mesh thisMesh;

	protected float showTime;
	protected float timeToShow;

	protected bool showed;

	protected TittleInfo[] nextTittlesToShow;
	protected TittlePos tPos;

	protected Action<TittleInfo[], TittlePos> completitionHandler;

	/// <summary>
	/// Start must have run first, since it caches the centre sprite and meshes used here. The array
	/// must be non-empty; only its first entry is shown here.
	/// </summary>
	public void Show(TittleInfo[] tittlesToShow, TittlePos tPos, System.Action<TittleInfo[], TittlePos> afterShow = null) {

		TittleInfo curTitle = tittlesToShow[0];

		showTime = 0;
		timeToShow = curTitle.TimeToShow;
		showed = true;

		this.tPos = tPos;

		// Copies all but the first entry to hand on later; with a single entry there is nothing to
		// pass on.
		if (tittlesToShow.Length > 1) {
			nextTittlesToShow = new TittleInfo[tittlesToShow.Length - 1];
			for (int i = 1; i < tittlesToShow.Length; i++) {
				nextTittlesToShow[i - 1] = tittlesToShow[i];
			}
		} else {
			nextTittlesToShow = null;
		}

		foreach (var plane in GetComponentsInChildren<exPlane>()) {
			plane.enabled = true;
		}

		transform.localPosition = startPos;
		textSprite.text = curTitle.Text;
		textSprite.ForceUpdateMesh(textMesh);

		// The caps sit half the text width on each side of the text centre, scaled by this
		// banner's x scale. Example: text 2 units wide, scale 1, text at x 0 puts the caps at −1
		// and 1.
		Vector3 position = right.transform.localPosition;
		position.x = textSprite.transform.localPosition.x + textMesh.bounds.size.x * 0.5f * transform.localScale.x;
		right.transform.localPosition = position;
		position = left.transform.localPosition;
		position.x = textSprite.transform.localPosition.x - textMesh.bounds.size.x * 0.5f * transform.localScale.x;
		left.transform.localPosition = position;

		// The centre stretches across the gap between caps plus 0.03 of overlap. In the example
		// above, its x scale becomes 2.03 divided by its width.
		Vector2 scale = center.scale;
		scale.x = (right.transform.localPosition.x - left.transform.localPosition.x + 0.03f) / center.width;
		center.scale = scale;

		completitionHandler = afterShow;

		transform.localRotation = Quaternion2DHelper.RotationWithDegrees(curTitle.Angle);

		showInter.SetState(InterpolationState.ShowUp);
		showInter.Play();
	}

	public virtual void Hide() {
		if (!showed) {
			return;
		}

		hideInter.SetState(InterpolationState.Hide);
		hideInter.Play();
	}

	/// <summary>
	/// Stops both animations and collapses the banner to zero scale at once. The null checks let
	/// this run on a destroyed banner.
	/// </summary>
	public void ForceHide() {
		if (hideInter != null) hideInter.Stop();
		if (showInter != null) showInter.Stop();
		if (this != null && transform != null) transform.localScale = new Vector3(0, 0, 1);
		showed = false;
	}

	public void InterpolationEnd(InterpolationState state, Interpolator interpolator) {
		switch (state) {
			case InterpolationState.Hide: {
					showed = false;
					foreach (var plane in GetComponentsInChildren<exPlane>()) {
						plane.enabled = false;
					}
					break;
				}
			case InterpolationState.ShowUp: {
					// After the show-up finishes, the remaining titles are handed on; nothing is
					// sent when this was the last title or no handler was given.
					if (nextTittlesToShow != null && completitionHandler != null) {
						completitionHandler(nextTittlesToShow, tPos);
					}
					break;
				}
		}
	}

	/// <summary>
	/// Caches the resting position restored by each Show, the centre sprite on this object and the
	/// shared meshes. It also registers for both interpolations' end events.
	/// </summary>
	private void Start() {
		startPos = transform.localPosition;
		center = GetComponent<exSprite>();

		textMesh = textSprite.GetComponent<MeshFilter>().sharedMesh;
		thisMesh = GetComponent<MeshFilter>().sharedMesh;

		hideInter.SetListener(this);
		showInter.SetListener(this);
	}

	private void Update() {

		if (!showed) {
			return;
		}

		if (needScaleControl) {
			textSprite.ForceUpdateMesh(textMesh);

			Vector3 position = right.transform.localPosition;
			position.x = textSprite.transform.localPosition.x + textMesh.bounds.size.x * 0.5f * transform.localScale.x;
			right.transform.localPosition = position;
			position = left.transform.localPosition;
			position.x = textSprite.transform.localPosition.x - textMesh.bounds.size.x * 0.5f * transform.localScale.x;
			left.transform.localPosition = position;

			if (tPos == TittlePos.Left || tPos == TittlePos.LeftTop) {
				// Compares the left cap's outer edge with the left edge of the orthographic camera
				// view. When the cap is closer than 0.5 units, the banner shifts right by the gap
				// plus 0.5. Example: view edge −5 and cap edge −5.2 give a shift of 0.7.
				if ((left.transform.position.x - left.width * left.scale.x) < thisCamera.transform.position.x - thisCamera.orthographicSize * thisCamera.aspect + 0.5f) {
					transform.localPosition += new Vector3(-(left.transform.position.x - left.width * left.scale.x - thisCamera.transform.position.x + thisCamera.orthographicSize * thisCamera.aspect) + 0.5f, 0, 0);
				}
			}

			Vector2 scale = center.scale;
			scale.x = (right.transform.localPosition.x - left.transform.localPosition.x + 0.03f) / center.width;
			center.scale = scale;

			center.ForceUpdateMesh(thisMesh);
		}

		// Time.deltaTime is zero when the time scale is 0, so the fixed step is used instead and
		// the display timer keeps running.
		showTime += Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime;

		// Hide is triggered only once per display: the hide animation's playing flag stops
		// repeats, and when it ends, showed becomes false.
		if (needHideTime && showTime >= timeToShow && !hideInter.isPlaying) {
			Hide();
		}
	}
}
