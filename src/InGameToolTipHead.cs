// Written from its callers: the header plate of the pause, level and result tooltips; it carries the header text and shows or hides with its sprites.
using UnityEngine;

public class InGameToolTipHead : MonoBehaviour
{
	// The text is the font sprite under the plate, looked up on use.
	public string Text
	{
		set
		{
			exSpriteFont font = Font;
			font.text = value;
			font.ForceUpdateMesh(font.GetComponent<MeshFilter>().sharedMesh);
		}
	}

	public void Show()
	{
		SetSprites(true);
	}

	public void Hide()
	{
		SetSprites(false);
	}

	private exSpriteFont Font
	{
		get { return GetComponentInChildren<exSpriteFont>(); }
	}

	private void SetSprites(bool on)
	{
		foreach (exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.enabled = on;
		}
	}
}
