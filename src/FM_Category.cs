// Written from its callers: a category of the first market: its items.
using UnityEngine;

public class FM_Category : MonoBehaviour
{
	public FM_Item[] items = new FM_Item[0];
}
