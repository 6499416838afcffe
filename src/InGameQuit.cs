// Written from its callers: the quit button of the pause menu and the story-level game-over screen; a click leaves the run for the level select scene.
using UnityEngine;

public class InGameQuit : BoxButton
{
	private static InGameQuit instance;

	private Interpolator inter;
	private Vector3 normalPos;

	public static InGameQuit GetInstance()
	{
		return instance;
	}

	// Slides in from 8 units left of its place, as the other pause-menu buttons do.
	public void Show()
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

	public override void Click()
	{
		Out();
		Hide();
		// Closing the pause menu gives the music its full volume back; the loading scene then needs running time.
		InGamePauseMenu.HideAnyMenu();
		Time.timeScale = 1f;
		LevelLoader.Instance.ToLevelSelectedScene();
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

	private void Awake()
	{
		instance = this;
		inter = GetComponent<Interpolator>();
		normalPos = transform.localPosition;
		Hide();
	}
}
