// Stand-in helpers behind ex2D's namespaces: quad mesh writing (ex2D.detail), anchor placement (ex2D.Core) and clip time wrapping (ex2D).
using System.Collections.Generic;
using UnityEngine;

namespace ex2D.detail
{
	public static class exQuadMesh
	{
		// Corners come four per quad: top-left, top-right, bottom-right, bottom-left.
		public static void Write(Mesh mesh, exPlane.Plane plane, List<Vector2> corners, List<Vector2> uvs, List<Color> colors)
		{
			Vector3[] v = new Vector3[corners.Count];
			for (int i = 0; i < v.Length; i++)
			{
				Vector2 c = corners[i];
				v[i] = plane == exPlane.Plane.XY ? new Vector3(c.x, c.y, 0f)
					: plane == exPlane.Plane.XZ ? new Vector3(c.x, 0f, c.y)
					: new Vector3(0f, c.y, c.x);
			}
			int[] tris = new int[v.Length / 4 * 6];
			for (int q = 0; q < v.Length / 4; q++)
			{
				tris[q * 6 + 0] = q * 4 + 0;
				tris[q * 6 + 1] = q * 4 + 1;
				tris[q * 6 + 2] = q * 4 + 2;
				tris[q * 6 + 3] = q * 4 + 0;
				tris[q * 6 + 4] = q * 4 + 2;
				tris[q * 6 + 5] = q * 4 + 3;
			}
			mesh.Clear();
			mesh.vertices = v;
			mesh.uv = uvs.ToArray();
			mesh.colors = colors.ToArray();
			mesh.triangles = tris;
			mesh.RecalculateBounds();
		}
	}
}

namespace ex2D.Core
{
	public static class exAnchorMath
	{
		// Where the centre of a block of the given size sits when its anchor point is at the origin.
		public static Vector2 CenterOffset(exPlane.Anchor anchor, float width, float height)
		{
			float hw = width * 0.5f;
			float hh = height * 0.5f;
			switch (anchor)
			{
			case exPlane.Anchor.TopLeft: return new Vector2(hw, -hh);
			case exPlane.Anchor.TopCenter: return new Vector2(0f, -hh);
			case exPlane.Anchor.TopRight: return new Vector2(-hw, -hh);
			case exPlane.Anchor.MidLeft: return new Vector2(hw, 0f);
			case exPlane.Anchor.MidRight: return new Vector2(-hw, 0f);
			case exPlane.Anchor.BotLeft: return new Vector2(hw, hh);
			case exPlane.Anchor.BotCenter: return new Vector2(0f, hh);
			case exPlane.Anchor.BotRight: return new Vector2(-hw, hh);
			default: return Vector2.zero;
			}
		}
	}
}

namespace ex2D
{
	public static class exClipTime
	{
		public static float Wrap(float seconds, float length, WrapMode wrapMode)
		{
			if (length <= 0f)
				return 0f;
			if (wrapMode == WrapMode.Loop)
			{
				float t = seconds % length;
				return t < 0f ? t + length : t;
			}
			if (wrapMode == WrapMode.PingPong)
			{
				float t = seconds % (2f * length);
				if (t < 0f)
					t += 2f * length;
				return t > length ? 2f * length - t : t;
			}
			return Mathf.Clamp(seconds, 0f, length);
		}
	}
}
