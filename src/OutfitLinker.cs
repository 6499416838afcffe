// Written from its callers: a slot that wears one copy of an outfit; with wearEquipped set it wears what is equipped for its type and follows changes.
using UnityEngine;

public class OutfitLinker : MonoBehaviour
{
	[SerializeField] OutfitType type = OutfitType.HELMET;
	[SerializeField] bool wearEquipped;

	OutfitItem instance;

	public OutfitType Type { get { return type; } }
	public OutfitItem Instance { get { return instance; } }

	void Start()
	{
		if (wearEquipped)
			OutfitManager.AddWearer(this);
	}

	public void SetOutfitInstance(OutfitItem item)
	{
		if (instance != null)
			Destroy(instance.gameObject);
		instance = null;
		if (item == null)
			return;
		instance = (OutfitItem)Instantiate(item);
		Transform t = instance.transform;
		t.parent = transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		instance.Initialize(true);
	}
}
