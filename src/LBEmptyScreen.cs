// Written from its callers: the leaderboard's "no records" screen; Show and Hide switch its sprites and Showed tells which way.
using UnityEngine;

public class LBEmptyScreen : MonoBehaviour
{
	public static LBEmptyScreen Instance { get; private set; }

	// LeaderboardManager clears this on opening so the next Show runs again.
	public bool Showed { get; set; }

	public void Show()
	{
		SetSprites(true);
		Showed = true;
	}

	public void Hide()
	{
		SetSprites(false);
		Showed = false;
	}

	private void SetSprites(bool on)
	{
		foreach (exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.enabled = on;
		}
	}

	private void Awake()
	{
		Instance = this;
	}
}
