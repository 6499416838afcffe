// Written from its callers: lays text out as one quad per character (fixed advance and line height, no glyph art; Wide spreads each line over the block) and makes text renderer objects.
using UnityEngine;

public class TextGenerator : MonoBehaviour
{
	[SerializeField]
	private float charWidth = 0.5f;
	[SerializeField]
	private float lineHeight = 1f;
	[SerializeField]
	private Material material;

	// A new object carrying a TextRenderer that uses this generator.
	public GameObject CreateTextRenderer(string text, Color color, Vector3 position, Vector3 rotation, Vector3 scale, TextAlignmentEx alignment, TextAnchor anchor)
	{
		GameObject go = new GameObject("text");
		go.transform.localPosition = position;
		go.transform.localRotation = Quaternion.Euler(rotation);
		go.transform.localScale = scale;
		go.AddComponent<MeshFilter>();
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		if (material != null)
		{
			r.sharedMaterial = material;
		}
		TextRenderer tr = go.AddComponent<TextRenderer>();
		tr.Generator = this;
		tr.SetParameters(text, color, Vector2.one, alignment, anchor);
		return go;
	}

	/// <summary>
	/// Same layout with Center alignment, so each line is centred in the block.
	/// </summary>
	public bool GenerateSimpleTextMesh(ref Mesh mesh, string text, ref Color color, ref Vector2 scale, TextAnchor anchor)
	{
		return GenerateTextMesh(ref mesh, text, ref color, ref scale, TextAlignmentEx.Center, anchor);
	}

	public bool GenerateTextMesh(ref Mesh mesh, string text, ref Color color, ref Vector2 scale, TextAlignmentEx alignment, TextAnchor anchor)
	{
		// Null text becomes one empty line; each '\n' starts a new line, so "ab\ncde" gives lines
		// of 2 and 3 characters.
		string[] lines = (text ?? "").Split('\n');
		float cw = charWidth * scale.x;
		float lh = lineHeight * scale.y;
		// Every character, spaces included, gets a quad, and the widest line sets the block width
		// used for anchoring and alignment.
		int chars = 0;
		float blockWidth = 0f;
		foreach (string line in lines)
		{
			chars += line.Length;
			blockWidth = Mathf.Max(blockWidth, line.Length * cw);
		}
		float blockHeight = lines.Length * lh;
		// TextAnchor runs UpperLeft, UpperCenter, UpperRight, MiddleLeft and so on to LowerRight,
		// so a % 3 picks the column and a / 3 the row; MiddleCenter (4) with a 2 by 1 block gives
		// left -1 and top 0.5, centring the block on the origin.
		int a = (int)anchor;
		float left = a % 3 == 0 ? 0f : a % 3 == 1 ? -blockWidth * 0.5f : -blockWidth;
		float top = a / 3 == 0 ? 0f : a / 3 == 1 ? blockHeight * 0.5f : blockHeight;

		Vector3[] vertices = new Vector3[chars * 4];
		Vector2[] uv = new Vector2[chars * 4];
		Color[] colors = new Color[chars * 4];
		int[] triangles = new int[chars * 6];
		int q = 0;
		for (int l = 0; l < lines.Length; l++)
		{
			float width = lines[l].Length * cw;
			// Wide stretches the gap so a line's last quad ends at the block's right edge: with cw
			// 0.5, a 1.5 wide block and a 2 character line, advance is 0.5 + 0.5 / 1 = 1, placing
			// quads at 0 and 1; one-character lines keep cw.
			float advance = alignment == TextAlignmentEx.Wide && lines[l].Length > 1 ? cw + (blockWidth - width) / (lines[l].Length - 1) : cw;
			float x = left + (alignment == TextAlignmentEx.Center ? (blockWidth - width) * 0.5f : alignment == TextAlignmentEx.Right ? blockWidth - width : 0f);
			float y = top - l * lh;
			for (int c = 0; c < lines[l].Length; c++, q++)
			{
				int v = q * 4;
				float x0 = x + c * advance;
				vertices[v] = new Vector3(x0, y - lh, 0f);
				vertices[v + 1] = new Vector3(x0 + cw, y - lh, 0f);
				vertices[v + 2] = new Vector3(x0 + cw, y, 0f);
				vertices[v + 3] = new Vector3(x0, y, 0f);
				uv[v] = new Vector2(0f, 0f);
				uv[v + 1] = new Vector2(1f, 0f);
				uv[v + 2] = new Vector2(1f, 1f);
				uv[v + 3] = new Vector2(0f, 1f);
				for (int k = 0; k < 4; k++)
				{
					colors[v + k] = color;
				}
				int t = q * 6;
				// Vertices run bottom-left, bottom-right, top-right, top-left, so both triangles
				// wind clockwise seen from the negative z side, which Unity renders as the front.
				triangles[t] = v;
				triangles[t + 1] = v + 2;
				triangles[t + 2] = v + 1;
				triangles[t + 3] = v;
				triangles[t + 4] = v + 3;
				triangles[t + 5] = v + 2;
			}
		}
		// Clearing first lets arrays of a different length be assigned without old triangle
		// indices pointing past the new vertices.
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.colors = colors;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		return true;
	}
}
