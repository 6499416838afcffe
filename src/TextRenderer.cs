// Written from its callers: a text mesh whose lines are aligned left, centred or right inside the block.
using UnityEngine;

public class TextRenderer : TextRendererBase
{
	[SerializeField]
	protected TextAlignmentEx alignment = TextAlignmentEx.Center;
	[SerializeField]
	protected Vector2 scale = Vector2.one;

	public TextAlignmentEx Align
	{
		get { return alignment; }
		set
		{
			alignment = value;
			UpdateMesh();
		}
	}

	public void SetParameters(string text, Color color, Vector2 scale, TextAlignmentEx alignment, TextAnchor anchor)
	{
		this.text = text;
		this.color = color;
		this.scale = scale;
		this.alignment = alignment;
		this.anchor = anchor;
		UpdateMesh();
	}

	protected override bool GenerateMesh(ref Mesh mesh)
	{
		return generator.GenerateTextMesh(ref mesh, text, ref color, ref scale, alignment, anchor);
	}
}
