// Written from its callers: the market store object of the scene; its presence tells the cloud save that power-up levels are there to save.
using UnityEngine;

public class FM_Store : MonoBehaviour
{
	public static FM_Store Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
