/*
 * Slides a main-menu button from its parent's position to the position it had in the scene, and
 * drives the button's scale and badge from the interpolation value t. Awake must run before Show
 * or Hide, which return early while no button was found.
 */
using UnityEngine;

public class MainMeniInterpolator : Interpolator {
	[SerializeField]
	protected Transform parent;
	protected Vector3 normalPos;
	protected float scale;
	protected IMainMenuButton button;
	protected bool needScale = true;
	protected void Update()
	{
		base.Update();
		// Scaling happens only while t is strictly between 0 and 1; with scale 0.8 and t 0.5 the
		// button gets 0.4.
		if (this.needScale && this.t != 0f && this.t != 1f)
		{
			this.button.SetScale(this.scale * this.t);
		}
		this.button.SetBadgeValue(this.t);
	}
	protected void Awake()
	{
		base.Awake();
		this.normalPos = base.transform.position;
		base.transform.position = this.parent.transform.position - new Vector3(0f, 0f, this.normalPos.z);
		base.SetFrom(base.transform.position);
		base.SetTo(this.normalPos);
		this.button = (base.GetComponent<BoxButton>() as IMainMenuButton);
		this.scale = this.parent.GetComponent<exSprite>().scale.x;
		this.button.SetScale(this.scale);
	}
	public InterpolationState State
	{
		get
		{
			return this.state;
		}
	}
	public void Show(bool doScale = true)
	{
		if (this.button == null)
		{
			return;
		}
		if (!doScale)
		{
			this.button.SetScale(this.scale);
		}
		this.needScale = doScale;
		this.SetState(InterpolationState.ShowUp);
		base.Play();
	}
	public void Hide(bool doScale = true)
	{
		if (this.button == null)
		{
			return;
		}
		if (!doScale)
		{
			this.button.SetScale(this.scale);
		}
		this.needScale = doScale;
		this.SetState(InterpolationState.Hide);
		base.Play();
	}
}
