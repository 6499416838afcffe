// Written from its callers: engine of a background; Restart puts its child parts back where they started.
using UnityEngine;

public class BgEngine : MonoBehaviour
{
	private Transform[] parts;
	private Vector3[] startPositions;

	private void Awake()
	{
		int n = transform.childCount;
		parts = new Transform[n];
		startPositions = new Vector3[n];
		for (int i = 0; i < n; i++)
		{
			parts[i] = transform.GetChild(i);
			startPositions[i] = parts[i].localPosition;
		}
	}

	public void Restart()
	{
		if (parts == null)
		{
			return;
		}
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i].localPosition = startPositions[i];
		}
	}
}
