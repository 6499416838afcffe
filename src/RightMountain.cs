// Written from its callers: the right mountain giant on the stadium background; each phase (body, then head and hand) adds its part.
using UnityEngine;

public class RightMountain : MonoBehaviour
{
	[SerializeField] private GameObject body;
	[SerializeField] private GameObject headHand;

	public static RightMountain Instance { get; private set; }

	public MountainPhase Phase { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void Show(MountainPhase phase)
	{
		Phase = phase;
		if (body != null) body.SetActiveRecursively(phase != MountainPhase.Hide);
		if (headHand != null) headHand.SetActiveRecursively(phase == MountainPhase.HeadHand);
	}

	public void Hide()
	{
		Show(MountainPhase.Hide);
	}
}
