// Written from its callers: builds the upgrade progress bar mesh (the side mesh stretched to a width) and the chunk meshes sized to fill it.
using UnityEngine;

public static class MarketGUI_UpgradeChunk
{
	// The bar's own margin, the same 0.1 the cell leaves when it spaces the chunks.
	const float BarMargin = 0.1f;

	static Mesh Copy(Mesh source, Vector3[] vertices)
	{
		Mesh mesh = new Mesh();
		mesh.name = source.name;
		mesh.vertices = vertices;
		Vector2[] uv = source.uv;
		if (uv.Length == vertices.Length)
			mesh.uv = uv;
		Color[] colors = source.colors;
		if (colors.Length == vertices.Length)
			mesh.colors = colors;
		mesh.triangles = source.triangles;
		mesh.RecalculateBounds();
		return mesh;
	}

	// The left half of the side mesh moves left and the right half right, so the ends keep their shape and the middle stretches; centred on x = 0.
	public static Mesh MakeProgressBarMesh(Mesh sideMesh, float width)
	{
		Bounds b = sideMesh.bounds;
		float shift = Mathf.Max(0f, width - b.size.x) * 0.5f;
		Vector3[] v = sideMesh.vertices;
		for (int i = 0; i < v.Length; i++)
		{
			v[i].x -= b.center.x;
			v[i].x += v[i].x < 0f ? -shift : v[i].x > 0f ? shift : 0f;
		}
		return Copy(sideMesh, v);
	}

	// The chunk mesh scaled to one of count equal slots of the bar, less the gap, and to the given height; centred on x = 0, y = 0.
	public static Mesh MakeMesh(Mesh chunkMesh, Mesh progressBarMesh, float height, float gap, int count)
	{
		Bounds b = chunkMesh.bounds;
		float width = Mathf.Max(0f, (progressBarMesh.bounds.size.x - BarMargin) / Mathf.Max(1, count) - gap);
		float sx = b.size.x > 0f ? width / b.size.x : 0f;
		float sy = b.size.y > 0f ? height / b.size.y : 0f;
		Vector3[] v = chunkMesh.vertices;
		for (int i = 0; i < v.Length; i++)
		{
			v[i].x = (v[i].x - b.center.x) * sx;
			v[i].y = (v[i].y - b.center.y) * sy;
		}
		return Copy(chunkMesh, v);
	}
}
