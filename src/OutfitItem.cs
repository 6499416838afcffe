// Written from its callers: a wearable outfit (helmet): name, descriptions, path, the ways it can be got with their prices, its market icon.
using System.Collections.Generic;
using UnityEngine;

public class OutfitItem : MonoBehaviour
{
	public string outfitName = string.Empty;
	public string outfitDesc = string.Empty;
	public string[] outfitDescList = new string[0];
	// The path the outfit is known by in saves and on the server, e.g. "_outfit/HELMET/Magnet".
	public string outfitPath = string.Empty;
	public OutfitType outfitType = OutfitType.HELMET;
	// The ways to get the outfit, and the price of each at the same index (coins for GOLD).
	public OutfitItemAchieveType[] outfitAchiveType = new OutfitItemAchieveType[0];
	public float[] outfitAchiveData = new float[0];

	[SerializeField] GameObject uiIcon;

	// Got by a gift, a battle or an event and not worn yet.
	public bool outfitIsNew { get { return OutfitManager.IsNew(this); } }

	// The price for that way of getting it; false and -1 when it cannot be got that way.
	public bool GetAchiveTypeData(OutfitItemAchieveType type, out float data)
	{
		for (int i = 0; i < outfitAchiveType.Length; i++)
		{
			if (outfitAchiveType[i] == type)
			{
				data = i < outfitAchiveData.Length ? outfitAchiveData[i] : 0f;
				return true;
			}
		}
		data = -1f;
		return false;
	}

	public bool HasAchiveType(OutfitItemAchieveType type)
	{
		return System.Array.IndexOf(outfitAchiveType, type) >= 0;
	}

	// A new copy of the market icon (the outfit itself when it has no icon of its own).
	public GameObject BuildUIIcon()
	{
		GameObject icon = (GameObject)Instantiate(uiIcon != null ? uiIcon : gameObject);
		icon.name = outfitName + " icon";
		return icon;
	}

	public void PlayAnimIdle()
	{
		ModelSheme model = GetComponentInChildren<ModelSheme>();
		if (model != null)
			model.PlayIfAnimationExist("idle");
	}

	// Gives the outfit's components (its helmet effects) the play object that wears it; on a preview with no wearer nothing is started.
	public void Initialize(bool firstInit)
	{
		PlayObject owner = null;
		for (Transform t = transform; t != null && owner == null; t = t.parent)
			owner = t.GetComponent<PlayObject>();
		if (owner == null)
			return;
		foreach (ComponentBase component in GetComponentsInChildren<ComponentBase>())
			component.Initialize(owner, firstInit);
	}

	public void LevelStart()
	{
		List<IMainThread> listeners = new List<IMainThread>();
		foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
		{
			if (behaviour is IMainThread)
				listeners.Add((IMainThread)behaviour);
		}
		foreach (IMainThread listener in listeners)
			listener.LevelStart();
	}
}
