// Written from its callers: a mission scroll's progress bar; the fill sprite is stretched along x to the objective's progress (0..1).
using UnityEngine;

public class InGameScrollProgressBar : MonoBehaviour
{
	[SerializeField]
	private exSprite fill;

	private Vector2 fullScale;

	public void SetProgress(float coeff)
	{
		fill.scale = new Vector2(fullScale.x * Mathf.Clamp01(coeff), fullScale.y);
		fill.ForceUpdateMesh(fill.GetComponent<MeshFilter>().sharedMesh);
	}

	public void Show()
	{
		foreach (exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.enabled = true;
		}
	}

	public void Hide()
	{
		foreach (exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.enabled = false;
		}
	}

	private void Awake()
	{
		fullScale = fill.scale;
	}
}
