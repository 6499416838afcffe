// Written from its callers: a large barrier obstacle the player dies of; its collider sits on a child.
using UnityEngine;

public class BigBarrier : PlayObject
{
	[SerializeField]
	private string keyName = "_obstacles/BigBarrier";

	public override string GetKeyName()
	{
		return keyName;
	}
}
