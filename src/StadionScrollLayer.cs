// Written from its callers (StadionBackground): shared base of the stadium parallax layers; lays the direct child segments end to end and moves a segment left behind to the far end.
using UnityEngine;

public abstract class StadionScrollLayer : MonoBehaviour
{
	protected Transform[] segments;
	private float[] halfLength;

	protected virtual void Awake()
	{
		int n = transform.childCount;
		segments = new Transform[n];
		halfLength = new float[n];
		for (int i = 0; i < n; i++)
		{
			segments[i] = transform.GetChild(i);
			exSprite sprite = segments[i].GetComponent<exSprite>();
			halfLength[i] = sprite != null ? sprite.width * sprite.scale.x / 2 : 0f;
		}
	}

	/// <summary>
	/// Shifts all segments so the leftmost centre lands at cameraPosX - 10, keeping their spacing.
	/// </summary>
	public void InitPos(float cameraPosX)
	{
		if (segments.Length == 0)
		{
			return;
		}
		float min = float.MaxValue;
		for (int i = 0; i < segments.Length; i++)
		{
			min = Mathf.Min(min, segments[i].position.x);
		}
		min -= cameraPosX;
		for (int i = 0; i < segments.Length; i++)
		{
			segments[i].Translate(-min - 10, 0, 0);
		}
	}

	public virtual void UpdateLayer(float dx, float px)
	{
		if (segments.Length == 0 || dx == 0f)
		{
			return;
		}
		for (int i = 0; i < segments.Length; i++)
		{
			Vector3 pos = segments[i].position;
			if (dx > 0f && pos.x + halfLength[i] < px)
			{
				pos.x = Edge(true) + halfLength[i];
			}
			else if (dx < 0f && pos.x - halfLength[i] > px)
			{
				pos.x = Edge(false) - halfLength[i];
			}
			segments[i].position = pos;
		}
	}

	private float Edge(bool right)
	{
		float edge = right ? float.MinValue : float.MaxValue;
		for (int i = 0; i < segments.Length; i++)
		{
			float e = segments[i].position.x + (right ? halfLength[i] : -halfLength[i]);
			edge = right ? Mathf.Max(edge, e) : Mathf.Min(edge, e);
		}
		return edge;
	}
}
