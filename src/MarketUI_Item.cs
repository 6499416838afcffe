// Written from its callers: the model of an item shown in a first-market slot; the slot scales its transform.
using UnityEngine;

public class MarketUI_Item : MonoBehaviour
{
}
