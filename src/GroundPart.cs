// Written from its callers: one box-collider piece of the ground strip; keeps its transform, collider, right neighbour and first size.
using UnityEngine;

public class GroundPart : MonoBehaviour
{
	[HideInInspector]
	public Transform selfTransform;
	[HideInInspector]
	public BoxCollider selfCollider;
	[HideInInspector]
	public GroundPart right;

	private Vector3 startSize;

	private void Awake()
	{
		selfTransform = transform;
		selfCollider = GetComponent<BoxCollider>();
		startSize = selfCollider.size;
	}

	public float Width
	{
		get { return selfCollider.size.x * selfTransform.lossyScale.x; }
	}

	/// <summary>
	/// Undoes a hole's trim and puts the piece's left edge at leftX.
	/// </summary>
	public void PlaceAt(float leftX)
	{
		selfCollider.size = startSize;
		Vector3 pos = selfTransform.position;
		pos.x = leftX + Width * 0.5f;
		selfTransform.position = pos;
	}
}
