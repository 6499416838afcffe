/*
 * Draws a text mesh whose scale, color and anchor can be changed, rebuilding the mesh through
 * UpdateMesh after each change; the actual mesh building is handed to the generator.
 */
using System.Runtime.InteropServices;
using UnityEngine;

[ExecuteInEditMode]
public class SimpleTextRenderer : TextRendererBase
{
    [SerializeField, HideInInspector]
    private Vector2 scale = Vector2.one;

    /// <summary>
    /// Rebuilds only when the new value differs, so assigning the same scale costs nothing.
    /// </summary>
    public Vector2 Scale
    {
        get { return scale; }
        set
        {
            if (!scale.Equals(value))
            {
                scale = value;
                UpdateMesh();
            }
        }
    }

	/// <summary>
	/// Assigns the field directly, skipping the Scale check, so the mesh is always rebuilt; Unity's
	/// Vector3-to-Vector2 conversion drops the z component.
	/// </summary>
	public void SetParameters ( Color color, Vector3 scale, [Optional,DefaultParameterValue(TextAnchor.MiddleCenter)] TextAnchor anchor )
	{
		this.color = color;
		this.scale = scale;
		this.anchor = anchor;
		UpdateMesh();
	}

	public void SetParameters ( string text, Color color, Vector3 scale, [Optional,DefaultParameterValue(TextAnchor.MiddleCenter)] TextAnchor anchor )
	{
		this.text = text;
		this.color = color;
		this.scale = scale;
		this.anchor = anchor;
		UpdateMesh();
	}

    protected override bool GenerateMesh(ref Mesh mesh)
    {
        return generator.GenerateSimpleTextMesh(ref mesh, text, ref color, ref scale, anchor);
    }
}
