// Stand-in for ex2D 1.x's exPlane: a quad of width x height placed by anchor and offset on a plane; builds its mesh (so mesh bounds and boundingRect are real) and shows or hides its renderer with enabled.
using System.Collections.Generic;
using ex2D.Core;
using ex2D.detail;
using UnityEngine;

public class exPlane : MonoBehaviour
{
	public enum Plane { XY, XZ, ZY }
	public enum Anchor { TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BotLeft, BotCenter, BotRight }

	// Pending-update markers; the stand-in keeps what callers store and rebuilds the whole mesh when anything changed.
	[System.Flags]
	public enum UpdateFlags { None = 0, Vertex = 1, UV = 2, Color = 4, Text = 8, Index = 16, No_Offset = 32 }

	[SerializeField] protected Plane plane_ = Plane.XY;
	[SerializeField] protected Anchor anchor_ = Anchor.MidCenter;
	[SerializeField] protected Vector2 offset_ = Vector2.zero;
	[SerializeField] protected float width_ = 1f;
	[SerializeField] protected float height_ = 1f;
	public UpdateFlags updateFlags = UpdateFlags.None;
	public MeshFilter meshFilter;
	protected bool meshDirty = true;

	public Plane plane { get { return plane_; } set { plane_ = value; meshDirty = true; } }
	public Anchor anchor { get { return anchor_; } set { anchor_ = value; meshDirty = true; } }
	public Vector2 offset { get { return offset_; } set { offset_ = value; meshDirty = true; } }
	public virtual float width { get { return width_; } set { width_ = value; meshDirty = true; } }
	public virtual float height { get { return height_; } set { height_ = value; meshDirty = true; } }

	// Local rectangle of the drawn block after scale, anchor and offset.
	public Rect boundingRect
	{
		get
		{
			Vector2 size = ScaledSize();
			Vector2 c = exAnchorMath.CenterOffset(anchor_, size.x, size.y) + offset_;
			return new Rect(c.x - size.x * 0.5f, c.y - size.y * 0.5f, size.x, size.y);
		}
	}

	protected virtual Vector2 ScaledSize()
	{
		return new Vector2(width, height);
	}

	protected virtual Vector2 Shear()
	{
		return Vector2.zero;
	}

	// Adds quads around the block centre (x right, y up) with their UVs and colours.
	protected virtual void AddQuads(List<Vector2> corners, List<Vector2> uvs, List<Color> colors)
	{
		Vector2 size = ScaledSize();
		AddQuad(corners, uvs, colors, -size.x * 0.5f, size.y * 0.5f, size.x, size.y, new Rect(0f, 0f, 1f, 1f), Color.white, Color.white);
	}

	protected static void AddQuad(List<Vector2> corners, List<Vector2> uvs, List<Color> colors, float left, float top, float w, float h, Rect uv, Color topColor, Color botColor)
	{
		corners.Add(new Vector2(left, top));
		corners.Add(new Vector2(left + w, top));
		corners.Add(new Vector2(left + w, top - h));
		corners.Add(new Vector2(left, top - h));
		uvs.Add(new Vector2(uv.xMin, uv.yMax));
		uvs.Add(new Vector2(uv.xMax, uv.yMax));
		uvs.Add(new Vector2(uv.xMax, uv.yMin));
		uvs.Add(new Vector2(uv.xMin, uv.yMin));
		colors.Add(topColor);
		colors.Add(topColor);
		colors.Add(botColor);
		colors.Add(botColor);
	}

	protected virtual void Awake()
	{
		Prepare();
		ForceUpdateMesh(meshFilter.sharedMesh);
	}

	void Prepare()
	{
		if (meshFilter == null)
			meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null)
			meshFilter = gameObject.AddComponent<MeshFilter>();
		if (GetComponent<MeshRenderer>() == null)
			gameObject.AddComponent<MeshRenderer>();
		if (meshFilter.sharedMesh == null)
			meshFilter.sharedMesh = new Mesh();
	}

	protected virtual void OnEnable()
	{
		if (renderer != null)
			renderer.enabled = true;
	}

	protected virtual void OnDisable()
	{
		if (renderer != null)
			renderer.enabled = false;
	}

	protected virtual void LateUpdate()
	{
		if (meshDirty)
		{
			Prepare();
			ForceUpdateMesh(meshFilter.sharedMesh);
		}
	}

	public void UpdateMesh(Mesh _mesh)
	{
		ForceUpdateMesh(_mesh);
	}

	public virtual void ForceUpdateMesh(Mesh _mesh)
	{
		if (_mesh == null)
			return;
		meshDirty = false;
		List<Vector2> corners = new List<Vector2>();
		List<Vector2> uvs = new List<Vector2>();
		List<Color> colors = new List<Color>();
		AddQuads(corners, uvs, colors);
		Vector2 size = ScaledSize();
		Vector2 shift = exAnchorMath.CenterOffset(anchor_, size.x, size.y) + offset_;
		Vector2 shear = Shear();
		for (int i = 0; i < corners.Count; i++)
		{
			Vector2 p = corners[i];
			p = new Vector2(p.x + shear.x * p.y, p.y + shear.y * p.x);
			corners[i] = p + shift;
		}
		exQuadMesh.Write(_mesh, plane_, corners, uvs, colors);
	}
}
