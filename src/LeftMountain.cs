// Written from its callers: the left mountain on the stadium background; shown (optionally erupting), set on fire, or hidden.
using UnityEngine;

public class LeftMountain : MonoBehaviour
{
	[SerializeField] private GameObject body;
	[SerializeField] private GameObject eruption;
	[SerializeField] private GameObject fire;

	public static LeftMountain Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void Show(bool erupt)
	{
		if (body != null) body.SetActiveRecursively(true);
		if (eruption != null) eruption.SetActiveRecursively(erupt);
	}

	public void ShowFire()
	{
		if (fire != null) fire.SetActiveRecursively(true);
	}

	public void Hide()
	{
		if (body != null) body.SetActiveRecursively(false);
		if (eruption != null) eruption.SetActiveRecursively(false);
		if (fire != null) fire.SetActiveRecursively(false);
	}
}
