// Stand-in for Unity's Resources: the prefabs and assets the host registered under their paths; an unknown path gives null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset)
		{
			if (asset.name == "")
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
			s_Assets[path] = asset;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = null;
			if (path != null && s_Assets.TryGetValue(path, out o) && o && systemTypeInstance.IsInstanceOfType(o))
				return o;
			// A component type gives that component of the prefab's root, as Unity does.
			if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return g.GetComponent(systemTypeInstance);
			return null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = StandIn.FindAll(type, true);
			foreach (Object o in s_Assets.Values)
				if (o && type.IsInstanceOfType(o) && !list.Contains(o))
					list.Add(o);
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true, m_Progress = 1f }; }
	}
}
