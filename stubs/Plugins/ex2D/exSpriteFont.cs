// Stand-in for ex2D 1.x's exBitmapFont and exSpriteFont: glyph metrics, and text laid out from them (lines, alignment, tracking, kerning) into a real mesh with top/bottom colours, shadow and outline.
using System.Collections.Generic;
using UnityEngine;

public class exBitmapFont : ScriptableObject
{
	[System.Serializable]
	public class CharInfo
	{
		public int id = -1;
		public int x;
		public int y;
		public int width;
		public int height;
		public int xoffset;
		public int yoffset;
		public int xadvance;
		public Vector2 uv0;
	}

	[System.Serializable]
	public class KerningInfo
	{
		public int first;
		public int second;
		public int amount;
	}

	public List<CharInfo> charInfos = new List<CharInfo>();
	public List<KerningInfo> kernings = new List<KerningInfo>();
	public int lineHeight;
	public int size;
	public int texWidth;
	public int texHeight;
	public Material material;

	public CharInfo GetCharInfo(char _symbol)
	{
		foreach (CharInfo ci in charInfos)
			if (ci.id == _symbol)
				return ci;
		return null;
	}

	public int GetKerning(char _first, char _second)
	{
		foreach (KerningInfo k in kernings)
			if (k.first == _first && k.second == _second)
				return k.amount;
		return 0;
	}
}

public class exSpriteFont : exSpriteBase
{
	public enum TextAlign { Left, Center, Right }

	[SerializeField] protected exBitmapFont fontInfo_;
	[SerializeField] protected string text_ = "";
	[SerializeField] protected bool useMultiline_ = false;
	[SerializeField] protected TextAlign textAlign_ = TextAlign.Left;
	[SerializeField] protected float lineSpacing_ = 0f;
	[SerializeField] protected float tracking_ = 0f;
	[SerializeField] protected bool useKerning_ = false;
	[SerializeField] protected Color topColor_ = Color.white;
	[SerializeField] protected Color botColor_ = Color.white;
	[SerializeField] protected bool useOutline_ = false;
	[SerializeField] protected float outlineWidth_ = 1f;
	[SerializeField] protected Color outlineColor_ = Color.black;
	[SerializeField] protected bool useShadow_ = false;
	[SerializeField] protected Vector2 shadowBias_ = new Vector2(1f, -1f);
	[SerializeField] protected Color shadowColor_ = Color.black;

	public exBitmapFont fontInfo { get { return fontInfo_; } set { fontInfo_ = value; meshDirty = true; } }
	public string text { get { return text_; } set { text_ = value ?? ""; meshDirty = true; } }
	public float lineSpacing { get { return lineSpacing_; } set { lineSpacing_ = value; meshDirty = true; } }
	public float tracking { get { return tracking_; } set { tracking_ = value; meshDirty = true; } }
	public Color topColor { get { return topColor_; } set { topColor_ = value; meshDirty = true; } }
	public Color botColor { get { return botColor_; } set { botColor_ = value; meshDirty = true; } }
	public bool useOutline { get { return useOutline_; } set { useOutline_ = value; meshDirty = true; } }
	public float outlineWidth { get { return outlineWidth_; } set { outlineWidth_ = value; meshDirty = true; } }
	public Color outlineColor { get { return outlineColor_; } set { outlineColor_ = value; meshDirty = true; } }
	public bool useShadow { get { return useShadow_; } set { useShadow_ = value; meshDirty = true; } }
	public Vector2 shadowBias { get { return shadowBias_; } set { shadowBias_ = value; meshDirty = true; } }
	public Color shadowColor { get { return shadowColor_; } set { shadowColor_ = value; meshDirty = true; } }

	// Width and height are those of the laid-out text, in font pixels before scale.
	public override float width { get { return Layout(null); } }
	public override float height
	{
		get
		{
			if (fontInfo_ == null)
				return 0f;
			int lines = 1;
			if (useMultiline_)
				foreach (char c in text_)
					if (c == '\n')
						lines++;
			return lines * fontInfo_.lineHeight + (lines - 1) * lineSpacing_;
		}
	}

	struct Glyph
	{
		public float x;
		public float y;
		public exBitmapFont.CharInfo info;
	}

	// Places glyphs with the block's top-left at the origin (y down); returns the widest line.
	float Layout(List<Glyph> glyphs)
	{
		if (fontInfo_ == null || string.IsNullOrEmpty(text_))
			return 0f;
		List<float> lineWidths = new List<float>();
		List<int> lineStarts = new List<int>();
		float curX = 0f;
		float lineWidth = 0f;
		int line = 0;
		if (glyphs != null)
			lineStarts.Add(0);
		for (int i = 0; i < text_.Length; i++)
		{
			char c = text_[i];
			if (c == '\n' && useMultiline_)
			{
				lineWidths.Add(lineWidth);
				curX = 0f;
				lineWidth = 0f;
				line++;
				if (glyphs != null)
					lineStarts.Add(glyphs.Count);
				continue;
			}
			exBitmapFont.CharInfo ci = fontInfo_.GetCharInfo(c);
			if (ci == null)
				continue;
			if (glyphs != null)
				glyphs.Add(new Glyph { x = curX + ci.xoffset, y = line * (fontInfo_.lineHeight + lineSpacing_) + ci.yoffset, info = ci });
			lineWidth = curX + ci.xadvance;
			curX += ci.xadvance + tracking_;
			if (useKerning_ && i + 1 < text_.Length)
				curX += fontInfo_.GetKerning(c, text_[i + 1]);
		}
		lineWidths.Add(lineWidth);
		float maxWidth = 0f;
		foreach (float w in lineWidths)
			maxWidth = Mathf.Max(maxWidth, w);
		if (glyphs != null && textAlign_ != TextAlign.Left)
			for (int l = 0; l < lineStarts.Count; l++)
			{
				int end = l + 1 < lineStarts.Count ? lineStarts[l + 1] : glyphs.Count;
				float shift = maxWidth - lineWidths[l];
				if (textAlign_ == TextAlign.Center)
					shift *= 0.5f;
				for (int g = lineStarts[l]; g < end; g++)
				{
					Glyph gl = glyphs[g];
					gl.x += shift;
					glyphs[g] = gl;
				}
			}
		return maxWidth;
	}

	protected override void AddQuads(List<Vector2> corners, List<Vector2> uvs, List<Color> colors)
	{
		List<Glyph> glyphs = new List<Glyph>();
		Layout(glyphs);
		Vector2 size = ScaledSize();
		float left = -size.x * 0.5f;
		float top = size.y * 0.5f;
		if (useShadow_)
			AddGlyphs(glyphs, corners, uvs, colors, left + shadowBias_.x, top + shadowBias_.y, shadowColor_, shadowColor_);
		if (useOutline_)
			for (int dx = -1; dx <= 1; dx++)
				for (int dy = -1; dy <= 1; dy++)
					if (dx != 0 || dy != 0)
						AddGlyphs(glyphs, corners, uvs, colors, left + dx * outlineWidth_, top + dy * outlineWidth_, outlineColor_, outlineColor_);
		AddGlyphs(glyphs, corners, uvs, colors, left, top, topColor_, botColor_);
	}

	void AddGlyphs(List<Glyph> glyphs, List<Vector2> corners, List<Vector2> uvs, List<Color> colors, float left, float top, Color topC, Color botC)
	{
		float tw = fontInfo_ != null && fontInfo_.texWidth > 0 ? fontInfo_.texWidth : 1f;
		float th = fontInfo_ != null && fontInfo_.texHeight > 0 ? fontInfo_.texHeight : 1f;
		foreach (Glyph g in glyphs)
		{
			exBitmapFont.CharInfo ci = g.info;
			Rect uv = new Rect(ci.uv0.x, ci.uv0.y - ci.height / th, ci.width / tw, ci.height / th);
			AddQuad(corners, uvs, colors, left + g.x * scale_.x, top - g.y * scale_.y, ci.width * scale_.x, ci.height * scale_.y, uv, topC, botC);
		}
	}
}
