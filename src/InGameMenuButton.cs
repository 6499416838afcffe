// Written from its callers: the shared body of the pause-menu buttons (quit, retry, resume, sound): shown with a slide-in from 8 units left of its place.
using UnityEngine;

public abstract class InGameMenuButton : InGameButton
{
	protected Interpolator inter;
	private Vector3 normalPos;

	public override void Show()
	{
		base.Show();
		inter.SetTo(normalPos);
		transform.localPosition = normalPos - new Vector3(8f, 0f, 0f);
		inter.SetFrom(transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}

	protected virtual void Awake()
	{
		inter = GetComponent<Interpolator>();
		normalPos = transform.localPosition;
		Hide();
	}
}
