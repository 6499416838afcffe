// Written from its callers: the first market's opened panel: open while its object is active; Close hides it.
using UnityEngine;

public class MarketUI_Opening : MonoBehaviour
{
	public bool IsOpened()
	{
		return gameObject.active;
	}

	public void Close()
	{
		gameObject.SetActiveRecursively(false);
	}
}
