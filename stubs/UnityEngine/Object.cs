// Stand-in for Unity's Object: names, Unity's null rule, Instantiate (clones a tree), Destroy at the end of the frame, FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";
		static int s_NextId;
		int m_Id = ++s_NextId;

		internal void NewIdentity()
		{
			m_Id = ++s_NextId;
			m_Destroyed = false;
		}

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public override int GetHashCode() { return m_Id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			if (t > 0f)
				StandIn.DestroyLater(obj, Time.time + t);
			else
				StandIn.DestroyAtEndOfFrame(obj);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset unless it
		/// is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) StandIn.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			// The root of the object's hierarchy is marked, so a child works too; Unity only
			// accepts root objects or their components, and warns otherwise.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object Instantiate(Object original) { return StandIn.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return StandIn.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)StandIn.Clone(original, null, null); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in StandIn.FindAll(type, false))
				return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		// As in Unity, the array is of the type asked for, so callers may cast it to that type's array.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> all = StandIn.FindAll(type, false);
			Object[] found = (Object[])Array.CreateInstance(type, all.Count);
			all.CopyTo(found);
			return found;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return StandIn.FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		internal float m_Progress;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum Space { World = 0, Self = 1 }
}

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs here; Unity also calls Awake and OnEnable on a new
		/// ScriptableObject.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)System.Activator.CreateInstance(typeof(T), true); }
	}
}
