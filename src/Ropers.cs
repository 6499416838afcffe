// Written from its callers: the rope-holders obstacle; places its SheepRope between its Roper children and shakes it when something hits it.
using UnityEngine;

public class Ropers : PlayObject
{
	[SerializeField]
	private string keyName = "_obstacles/Ropers5";

	[SerializeField]
	private float hitSpeed = 5f;

	private SheepRope rope;

	public override string GetKeyName()
	{
		return keyName;
	}

	// The rope is made on the first frame out, so the storage lists it after these ropers and a clear of the track, going
	// back through that list, takes the rope first and then the ropers, whose Deactivate finds it gone.
	private void Update()
	{
		if (rope != null)
		{
			return;
		}
		Roper[] ropers = GetComponentsInChildren<Roper>();
		Vector3 pos = PlayTransform.position;
		if (ropers.Length >= 2)
		{
			pos = (ropers[0].transform.position + ropers[ropers.Length - 1].transform.position) * 0.5f;
		}
		rope = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/SheepRope", pos, Quaternion.identity, PlayTransform.parent) as SheepRope;
		if (rope != null)
		{
			rope.SetRopers(this);
		}
	}

	public override void Deactivate()
	{
		if (rope != null)
		{
			rope.Hide();
			rope = null;
		}
	}

	/// <summary>
	/// Pushes the rope down at hitSpeed, or at the hitter's falling speed when that is faster.
	/// </summary>
	public void Hit(PlayObject by)
	{
		if (rope == null || rope.SelfRigidBody == null || rope.SelfRigidBody.isKinematic)
		{
			return;
		}
		float down = hitSpeed;
		if (by != null && by.rigidbody != null)
		{
			down = Mathf.Max(down, -by.rigidbody.velocity.y);
		}
		Vector3 v = rope.SelfRigidBody.velocity;
		v.y -= down;
		rope.SelfRigidBody.velocity = v;
	}
}
