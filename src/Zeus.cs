// Written from its callers: Zeus in the stadium sky; shows one of his poses (casual, angry, lightning, Aphine), and his lightning in the Hermes battle.
using UnityEngine;

public class Zeus : MonoBehaviour
{
	[SerializeField] private GameObject casual;
	[SerializeField] private GameObject angry;
	[SerializeField] private GameObject lightning;
	[SerializeField] private GameObject aphine;
	[SerializeField] private GameObject battleLightning;

	public static Zeus Instance { get; private set; }

	public bool Showed { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private static void Set(GameObject go, bool on)
	{
		if (go != null)
		{
			go.SetActiveRecursively(on);
		}
	}

	public void Show(ZeusType type)
	{
		Showed = true;
		Set(casual, type == ZeusType.Casual);
		Set(angry, type == ZeusType.Angry);
		Set(lightning, type == ZeusType.Lightnig);
	}

	public void ShowLighting()
	{
		Show(ZeusType.Lightnig);
	}

	public void ShowAphine()
	{
		Set(aphine, true);
	}

	public void ShowLightingBattleGermes(bool show)
	{
		Set(battleLightning, show);
	}

	public void Hide()
	{
		Showed = false;
		Set(casual, false);
		Set(angry, false);
		Set(lightning, false);
		Set(aphine, false);
	}
}
