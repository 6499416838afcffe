// Written from its callers: Charon on the stadium background; shown, hidden, or shown with his zombies.
using UnityEngine;

public class Haron : MonoBehaviour
{
	[SerializeField] private GameObject body;
	[SerializeField] private GameObject zombies;

	public static Haron Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void Show()
	{
		if (body != null) body.SetActiveRecursively(true);
	}

	public void SetZombies()
	{
		Show();
		if (zombies != null) zombies.SetActiveRecursively(true);
	}

	public void Hide()
	{
		if (body != null) body.SetActiveRecursively(false);
		if (zombies != null) zombies.SetActiveRecursively(false);
	}
}
