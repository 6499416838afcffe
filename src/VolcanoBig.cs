// Written from its callers: the big volcano on the stadium background; shown or hidden.
using UnityEngine;

public class VolcanoBig : MonoBehaviour
{
	[SerializeField] private GameObject body;

	public static VolcanoBig Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void Show()
	{
		if (body != null) body.SetActiveRecursively(true);
	}

	public void Hide()
	{
		if (body != null) body.SetActiveRecursively(false);
	}
}
