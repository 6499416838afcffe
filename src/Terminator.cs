// Written from its callers: the terminator figure on the stadium background; shown, hidden, or firing its laser.
using UnityEngine;

public class Terminator : MonoBehaviour
{
	[SerializeField] private GameObject body;
	[SerializeField] private GameObject laser;

	public static Terminator Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void Show()
	{
		if (body != null) body.SetActiveRecursively(true);
	}

	public void ShowLaser()
	{
		Show();
		if (laser != null) laser.SetActiveRecursively(true);
	}

	public void Hide()
	{
		if (body != null) body.SetActiveRecursively(false);
		if (laser != null) laser.SetActiveRecursively(false);
	}
}
