// Written from its callers: the combo counter shown on the UI camera; shows the combo number, then the coins it earned, and goes back to the pool after a while.
using UnityEngine;

public class Combo : PlayObject
{
	[SerializeField]
	private float showTime = 1.5f;

	private exSpriteFont[] texts;

	public override string GetKeyName()
	{
		return "_effects/Combo";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			texts = GetComponentsInChildren<exSpriteFont>();
		}
	}

	public void UpdateComboNumber(int count)
	{
		SetText(0, "x" + count);
		SetText(1, string.Empty);
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this, showTime);
	}

	public void UpdateCointNumber(int coins)
	{
		SetText(1, "+" + coins);
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this, showTime);
	}

	private void SetText(int index, string text)
	{
		if (texts != null && index < texts.Length)
		{
			texts[index].text = text;
		}
	}
}
