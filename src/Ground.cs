// Written from its callers: the ground strip; gives the ground top height, lays its GroundPart pieces end to end and recycles those left behind the camera.
using System.Collections.Generic;
using UnityEngine;

public class Ground : MonoBehaviour
{
	private static Ground instance;

	private List<GroundPart> parts = new List<GroundPart>();

	public static Ground GetInstance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
		parts.AddRange(GetComponentsInChildren<GroundPart>());
		parts.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		Link();
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Top of the ground colliders in world y; the object's own y when it has no pieces.
	/// </summary>
	public float GetHeighGround()
	{
		if (parts.Count == 0)
		{
			return transform.position.y;
		}
		GroundPart p = parts[0];
		return p.selfTransform.position.y + (p.selfCollider.center.y + p.selfCollider.size.y * 0.5f) * p.selfTransform.lossyScale.y;
	}

	/// <summary>
	/// Lays every piece end to end from x, at full size.
	/// </summary>
	public void InitPos(float x)
	{
		for (int i = 0; i < parts.Count; i++)
		{
			parts[i].PlaceAt(x);
			x += parts[i].Width;
		}
		Link();
	}

	public void IgnoreCollision(Collider other)
	{
		for (int i = 0; i < parts.Count; i++)
		{
			Physics.IgnoreCollision(other, parts[i].selfCollider);
		}
	}

	private void Link()
	{
		for (int i = 0; i < parts.Count; i++)
		{
			parts[i].right = parts[(i + 1) % parts.Count];
		}
	}

	private void Update()
	{
		Camera cam = Camera.mainCamera;
		if (cam == null || parts.Count < 2)
		{
			return;
		}
		float left = cam.ViewportToWorldPoint(new Vector3(0f, 0f, cam.nearClipPlane)).x;
		GroundPart first = parts[0];
		// The whole strip lies past the screen's right edge when a new run starts back at the spawn point: it is laid
		// afresh from the screen's left edge.
		if (first.selfTransform.position.x - first.Width * 0.5f > cam.ViewportToWorldPoint(new Vector3(1f, 0f, cam.nearClipPlane)).x)
		{
			InitPos(left);
			return;
		}
		// A piece wholly behind the screen's left edge moves to the right end of the strip.
		if (first.selfTransform.position.x + first.Width * 0.5f < left)
		{
			GroundPart last = parts[parts.Count - 1];
			float rightEdge = last.selfTransform.position.x + last.selfCollider.size.x * last.selfTransform.lossyScale.x * 0.5f;
			parts.RemoveAt(0);
			first.PlaceAt(rightEdge);
			parts.Add(first);
			Link();
		}
	}
}
