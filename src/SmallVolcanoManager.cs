// Written from its callers: the small volcanoes on the stadium background; each AddVolcano shows the next hidden one, Hide hides them all.
using UnityEngine;

public class SmallVolcanoManager : MonoBehaviour
{
	[SerializeField] private GameObject[] volcanoes = new GameObject[0];

	private int shown;

	public static SmallVolcanoManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void AddVolcano()
	{
		if (shown < volcanoes.Length)
		{
			volcanoes[shown++].SetActiveRecursively(true);
		}
	}

	public void Hide()
	{
		foreach (GameObject v in volcanoes)
		{
			v.SetActiveRecursively(false);
		}
		shown = 0;
	}
}
