// Written from its callers: the outfit list (set on the manager object) and which outfits are bought, new and worn, kept in prefs under the keys of the '#'-separated cloud string.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class OutfitManager : MonoBehaviour
{
	const string CountKey = "_outfit/inventory/count";
	const string InventoryKey = "_outfit/inventory/";
	const string EquipedKey = "_outfit/equiped/";
	const string NewKey = "_outfit/new/";

	[SerializeField] OutfitItem[] outfitItems = new OutfitItem[0];

	static OutfitItem[] items = new OutfitItem[0];
	static List<string> inventory;
	static readonly List<OutfitLinker> wearers = new List<OutfitLinker>();

	void Awake()
	{
		items = outfitItems;
		inventory = null;
	}

	public static OutfitType[] GetOutfitTypeArray()
	{
		return (OutfitType[])Enum.GetValues(typeof(OutfitType));
	}

	static Dictionary<OutfitType, OutfitItem[]> ByType(Predicate<OutfitItem> match)
	{
		Dictionary<OutfitType, OutfitItem[]> result = new Dictionary<OutfitType, OutfitItem[]>();
		foreach (OutfitType type in GetOutfitTypeArray())
			result[type] = Array.FindAll(items, item => item != null && item.outfitType == type && match(item));
		return result;
	}

	public static Dictionary<OutfitType, OutfitItem[]> GetAllItemsPrefab()
	{
		return ByType(item => true);
	}

	// Not bought yet and obtainable that way.
	public static Dictionary<OutfitType, OutfitItem[]> GetPossibleToAchive(OutfitItemAchieveType achieveType)
	{
		return ByType(item => !IsBought(item) && item.HasAchiveType(achieveType));
	}

	static bool IsFree(OutfitItem item)
	{
		float price;
		return item.GetAchiveTypeData(OutfitItemAchieveType.GOLD, out price) && price == 0f;
	}

	static List<string> Inventory
	{
		get
		{
			if (inventory == null)
				BuidInventoryDictionary();
			return inventory;
		}
	}

	// Reads the bought outfits from prefs; on the first run the free ones (gold price 0) are owned.
	public static void BuidInventoryDictionary()
	{
		int count = PlayerPrefsWrapper.GetInt(CountKey, -1);
		if (count < 0)
		{
			List<string> free = new List<string>();
			foreach (OutfitItem item in items)
			{
				if (item != null && IsFree(item))
					free.Add(item.outfitPath);
			}
			// With no outfit list loaded yet nothing is written or kept, so the first run is not spent.
			if (items.Length > 0)
				SaveInventory(free);
			else
				inventory = null;
			return;
		}
		inventory = new List<string>();
		for (int i = 0; i < count; i++)
		{
			string path = PlayerPrefsWrapper.GetString(InventoryKey + i, string.Empty);
			if (path != string.Empty && !inventory.Contains(path))
				inventory.Add(path);
		}
	}

	static void SaveInventory(List<string> paths)
	{
		PlayerPrefsWrapper.SetInt(CountKey, paths.Count);
		for (int i = 0; i < paths.Count; i++)
			PlayerPrefsWrapper.SetString(InventoryKey + i, paths[i]);
		inventory = new List<string>(paths);
	}

	public static bool IsBought(OutfitItem item)
	{
		List<string> bought = Inventory;
		return item != null && bought != null && bought.Contains(item.outfitPath);
	}

	public static bool IsNew(OutfitItem item)
	{
		return IsBought(item) && PlayerPrefsWrapper.GetInt(NewKey + item.outfitPath, 0) == 1;
	}

	static string EquipedPath(OutfitType type)
	{
		string path = PlayerPrefsWrapper.GetString(EquipedKey + type, string.Empty);
		if (path != string.Empty)
			return path;
		foreach (OutfitItem item in items)
		{
			if (item != null && item.outfitType == type && IsFree(item))
				return item.outfitPath;
		}
		return string.Empty;
	}

	static OutfitItem Find(string path)
	{
		return Array.Find(items, item => item != null && item.outfitPath == path);
	}

	public static bool IsEquped(OutfitItem item)
	{
		return item != null && IsBought(item) && EquipedPath(item.outfitType) == item.outfitPath;
	}

	// Adds the outfit to the bought ones if it can be got that way; one got other than for gold is marked new.
	public static bool EarnOutfit(OutfitItem item, OutfitItemAchieveType achieveType)
	{
		if (item == null || !item.HasAchiveType(achieveType))
			return false;
		if (!IsBought(item))
		{
			List<string> paths = new List<string>(Inventory ?? new List<string>());
			paths.Add(item.outfitPath);
			SaveInventory(paths);
			if (achieveType != OutfitItemAchieveType.GOLD)
				PlayerPrefsWrapper.SetInt(NewKey + item.outfitPath, 1);
		}
		return true;
	}

	// Wears a bought outfit: it becomes the equipped one of its type and the wearing slots change to it.
	public static void SetOutfit(OutfitItem item)
	{
		if (!IsBought(item))
			return;
		PlayerPrefsWrapper.SetString(EquipedKey + item.outfitType, item.outfitPath);
		PlayerPrefsWrapper.SetInt(NewKey + item.outfitPath, 0);
		foreach (OutfitLinker linker in wearers.ToArray())
		{
			if (linker == null)
				wearers.Remove(linker);
			else if (linker.Type == item.outfitType)
				linker.SetOutfitInstance(Find(item.outfitPath));
		}
	}

	public static void AddWearer(OutfitLinker linker)
	{
		wearers.Remove(linker);
		wearers.Add(linker);
		OutfitItem item = Find(EquipedPath(linker.Type));
		linker.SetOutfitInstance(IsBought(item) ? item : null);
	}

	// The worn copy: the given slot's, or with null the last wearing slot of that type.
	public static OutfitItem GetOutfitInTypeSlot(OutfitType type, OutfitLinker linker)
	{
		if (linker != null)
			return linker.Instance;
		for (int i = wearers.Count - 1; i >= 0; i--)
		{
			if (wearers[i] != null && wearers[i].Type == type)
				return wearers[i].Instance;
		}
		return null;
	}

	// The bought outfits as the server lists them (paths) replace the local ones.
	public static void SetOutfitFromServer(List<string> paths)
	{
		List<string> bought = new List<string>();
		foreach (string path in paths)
		{
			if (path != string.Empty && !bought.Contains(path))
				bought.Add(path);
		}
		SaveInventory(bought);
	}

	public static void EquipOutfitFromServer(OutfitType type, string path)
	{
		if (path != string.Empty)
			PlayerPrefsWrapper.SetString(EquipedKey + type, path);
	}

	// "key#value#" pairs: the inventory count, each bought path, then the equipped path of each type.
	public static string BuildiCloudString()
	{
		List<string> bought = Inventory ?? new List<string>();
		StringBuilder sb = new StringBuilder();
		sb.Append(CountKey).Append('#').Append(bought.Count).Append('#');
		for (int i = 0; i < bought.Count; i++)
			sb.Append(InventoryKey).Append(i).Append('#').Append(bought[i]).Append('#');
		foreach (OutfitType type in GetOutfitTypeArray())
			sb.Append(EquipedKey).Append(type).Append('#').Append(EquipedPath(type)).Append('#');
		return sb.ToString();
	}

	public static void RestoreFromiCloud(string data)
	{
		string[] parts = data.Split('#');
		int count = -1;
		Dictionary<int, string> paths = new Dictionary<int, string>();
		for (int i = 0; i + 1 < parts.Length; i += 2)
		{
			string key = parts[i];
			string value = parts[i + 1];
			int n;
			if (key == CountKey)
				int.TryParse(value, out count);
			else if (key.StartsWith(InventoryKey) && int.TryParse(key.Substring(InventoryKey.Length), out n))
				paths[n] = value;
			else if (key.StartsWith(EquipedKey))
				PlayerPrefsWrapper.SetString(key, value);
		}
		if (count < 0)
			return;
		List<string> bought = new List<string>();
		for (int i = 0; i < count; i++)
		{
			string path;
			if (paths.TryGetValue(i, out path) && path != string.Empty)
				bought.Add(path);
		}
		SaveInventory(bought);
	}
}
