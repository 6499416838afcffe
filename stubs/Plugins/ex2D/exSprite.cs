// Stand-in for ex2D 1.x's exSpriteBase and exSprite: scale, shear and flips, and an atlas element (its trimmed size becomes width x height unless customSize) with a tint colour.
using System.Collections.Generic;
using UnityEngine;

public class exSpriteBase : exPlane
{
	[SerializeField] protected Vector2 scale_ = Vector2.one;
	[SerializeField] protected Vector2 shear_ = Vector2.zero;
	[SerializeField] protected bool HFlip_ = false;
	[SerializeField] protected bool VFlip_ = false;

	public Vector2 scale { get { return scale_; } set { scale_ = value; meshDirty = true; } }
	public Vector2 shear { get { return shear_; } set { shear_ = value; meshDirty = true; } }

	protected override Vector2 ScaledSize()
	{
		return new Vector2(width * scale_.x, height * scale_.y);
	}

	protected override Vector2 Shear()
	{
		return shear_;
	}
}

public class exSprite : exSpriteBase
{
	[SerializeField] protected exAtlas atlas_;
	[SerializeField] protected int index_ = -1;
	[SerializeField] protected Color color_ = Color.white;
	[SerializeField] protected bool customSize_ = false;

	public exAtlas atlas { get { return atlas_; } }
	public int index { get { return index_; } }
	public Color color { get { return color_; } set { color_ = value; meshDirty = true; } }
	public bool customSize { get { return customSize_; } set { customSize_ = value; meshDirty = true; } }

	// Out-of-range indices (GetIndexByName gives -1 for unknown names) leave the sprite as it was.
	public void SetSprite(exAtlas _atlas, int _index, bool _checkVertex = true)
	{
		if (_atlas == null || _atlas.elements == null || _index < 0 || _index >= _atlas.elements.Length)
			return;
		bool changed = atlas_ != _atlas || index_ != _index;
		atlas_ = _atlas;
		index_ = _index;
		if (changed && _checkVertex && !customSize_)
		{
			exAtlas.Element el = _atlas.elements[_index];
			width_ = el.rotated ? el.trimRect.height : el.trimRect.width;
			height_ = el.rotated ? el.trimRect.width : el.trimRect.height;
		}
		meshDirty = true;
	}

	protected override void AddQuads(List<Vector2> corners, List<Vector2> uvs, List<Color> colors)
	{
		Vector2 size = ScaledSize();
		Rect uv = new Rect(0f, 0f, 1f, 1f);
		bool rotated = false;
		if (atlas_ != null && atlas_.elements != null && index_ >= 0 && index_ < atlas_.elements.Length)
		{
			uv = atlas_.elements[index_].coords;
			rotated = atlas_.elements[index_].rotated;
		}
		AddQuad(corners, uvs, colors, -size.x * 0.5f, size.y * 0.5f, size.x, size.y, uv, color_, color_);
		int n = uvs.Count - 4;
		if (rotated)
		{
			Vector2 first = uvs[n];
			uvs[n] = uvs[n + 3];
			uvs[n + 3] = uvs[n + 2];
			uvs[n + 2] = uvs[n + 1];
			uvs[n + 1] = first;
		}
		if (HFlip_)
		{
			Swap(uvs, n, n + 1);
			Swap(uvs, n + 2, n + 3);
		}
		if (VFlip_)
		{
			Swap(uvs, n, n + 3);
			Swap(uvs, n + 1, n + 2);
		}
	}

	static void Swap(List<Vector2> list, int a, int b)
	{
		Vector2 t = list[a];
		list[a] = list[b];
		list[b] = t;
	}
}
