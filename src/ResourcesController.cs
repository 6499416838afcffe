// Written from its callers: the scene object that holds the resource managers and hands out the one of a given type.
using UnityEngine;

public class ResourcesController : MonoBehaviour
{
	private static ResourcesController instance;

	// The managers it holds; managers on this object or its children count too.
	[SerializeField]
	private ResourcesManager[] managers = new ResourcesManager[0];

	public static ResourcesController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (ResourcesController)FindObjectOfType(typeof(ResourcesController));
			}
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	public T GetInstance<T>() where T : ResourcesManager
	{
		if (managers != null)
		{
			foreach (ResourcesManager m in managers)
			{
				T found = m as T;
				if (found != null)
				{
					return found;
				}
			}
		}
		T[] inChildren = GetComponentsInChildren<T>(true);
		return inChildren.Length > 0 ? inChildren[0] : null;
	}
}
