// Written from its callers: loads the resources listed for it under its root path through Resources.Load, keeps them, and hands them out by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ResourcesManager : MonoBehaviour
{
	private static readonly Dictionary<string, ResourcesManager> instances = new Dictionary<string, ResourcesManager>();

	// The resource names under RootPath, e.g. "_survival/scene1" (Unity cannot list a Resources folder, so the scene or prefab gives them).
	[SerializeField]
	protected string[] resourcesNames = new string[0];

	protected bool needLoadAllResourcesOnAwake;

	private Dictionary<string, UnityEngine.Object> loaded;
	private ResourcesManager loadedOwner;

	protected string RootPath { get; set; } = "";

	public static ResourcesManager Instance
	{
		get
		{
			foreach (ResourcesManager m in instances.Values)
			{
				if (m != null)
				{
					return m;
				}
			}
			return null;
		}
	}

	// The manager of that type: the one awake, else one in the scene, else the prefab of that name under Resources.
	public static ResourcesManager GetInstance(string typeName)
	{
		ResourcesManager manager;
		if (instances.TryGetValue(typeName, out manager) && manager != null)
		{
			return manager;
		}
		Type type = Type.GetType(typeName);
		if (type != null)
		{
			manager = UnityEngine.Object.FindObjectOfType(type) as ResourcesManager;
			if (manager != null)
			{
				return manager;
			}
		}
		GameObject prefab = Resources.Load(typeName) as GameObject;
		if (prefab != null)
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
			UnityEngine.Object.DontDestroyOnLoad(go);
			manager = go.GetComponent(typeName) as ResourcesManager;
			if (manager != null)
			{
				instances[typeName] = manager;
			}
		}
		return manager;
	}

	public int ResourcesCount
	{
		get { return resourcesNames != null ? resourcesNames.Length : 0; }
	}

	public string ResourceName(int index)
	{
		return resourcesNames[index];
	}

	private Dictionary<string, UnityEngine.Object> Loaded
	{
		get
		{
			if (loaded == null || loadedOwner != this)
			{
				loaded = new Dictionary<string, UnityEngine.Object>();
				loadedOwner = this;
			}
			return loaded;
		}
	}

	// Null when nothing is under RootPath + name, as Resources.Load gives.
	public UnityEngine.Object LoadResource(string name)
	{
		UnityEngine.Object res;
		if (Loaded.TryGetValue(name, out res) && res != null)
		{
			return res;
		}
		res = Resources.Load(RootPath + name);
		if (res != null)
		{
			Loaded[name] = res;
		}
		return res;
	}

	public UnityEngine.Object this[string name]
	{
		get { return LoadResource(name); }
	}

	private void Awake()
	{
		instances[GetType().Name] = this;
		if (needLoadAllResourcesOnAwake)
		{
			for (int i = 0; i < ResourcesCount; i++)
			{
				LoadResource(ResourceName(i));
			}
		}
		OnAwake();
	}

	protected virtual void OnAwake()
	{
	}
}
