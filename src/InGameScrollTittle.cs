// Written from its callers: the title plate of a mission scroll: an icon for the kind of reward and its text.
using UnityEngine;

public class InGameScrollTittle : MonoBehaviour
{
	[SerializeField]
	private exSprite icon;
	[SerializeField]
	private exSpriteFont text;
	// Atlas names of the icons, one per ScrollTittleType in its order.
	[SerializeField]
	private string[] iconNames = new string[0];

	public void Show(ScrollTittleType type, string value)
	{
		foreach (exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.enabled = true;
		}
		if ((int)type < iconNames.Length)
		{
			icon.SetSprite(icon.atlas, icon.atlas.GetIndexByName(iconNames[(int)type]), false);
			icon.ForceUpdateMesh(icon.GetComponent<MeshFilter>().sharedMesh);
		}
		text.text = value;
		text.ForceUpdateMesh(text.GetComponent<MeshFilter>().sharedMesh);
	}

	public void Hide()
	{
		foreach (exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.enabled = false;
		}
	}
}
