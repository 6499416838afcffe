// Written from its callers: the stadium seating parallax layer; its columns and arches can be switched off.
using UnityEngine;

public class StadionSeatingPlace : StadionScrollLayer
{
	[SerializeField]
	private GameObject[] columns = new GameObject[0];

	[SerializeField]
	private GameObject[] arches = new GameObject[0];

	public static StadionSeatingPlace Instance { get; private set; }

	protected override void Awake()
	{
		Instance = this;
		base.Awake();
	}

	public void SetColumnVisible(bool visible)
	{
		foreach (GameObject go in columns)
		{
			go.SetActiveRecursively(visible);
		}
	}

	public void SetArchVisible(bool visible)
	{
		foreach (GameObject go in arches)
		{
			go.SetActiveRecursively(visible);
		}
	}
}
