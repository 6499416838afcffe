// Written from its callers: the shared body of the pause-menu buttons (quit, retry, resume, sound): shown with its sprites and a slide-in from 8 units left of its place, hidden with them, a little bigger while pressed.
using UnityEngine;

public abstract class InGameMenuButton : BoxButton
{
	protected Interpolator inter;
	private Vector3 normalPos;

	public virtual void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
		SetSprites(true);
		inter.SetTo(normalPos);
		transform.localPosition = normalPos - new Vector3(8f, 0f, 0f);
		inter.SetFrom(transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}

	public void Hide()
	{
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		if (listener != null)
		{
			listener.RemoveButton(this);
		}
		SetSprites(false);
	}

	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}

	private void SetSprites(bool on)
	{
		foreach (exSprite sprite in GetComponentsInChildren<exSprite>())
		{
			sprite.enabled = on;
		}
	}

	protected virtual void Awake()
	{
		inter = GetComponent<Interpolator>();
		normalPos = transform.localPosition;
		Hide();
	}
}
