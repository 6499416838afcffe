/*
 * Clones prefab icons from a serialized array by index; MakeIcon returns null for an out-of-range
 * index or empty slot, otherwise the clone's FM2_Icon component.
 */
using UnityEngine;

public class FM2_IconsController : MonoBehaviour
{
    [SerializeField]
    private FM2_Icon[] icons;

    public FM2_Icon MakeIcon(int index)
    {
        if (index < 0 || index >= icons.Length)
        {
            return null;
        }

        if (icons[index] != null)
        {
            return ((GameObject) Instantiate(icons[index].gameObject)).GetComponent<FM2_Icon>();
        }

        return null;
    }

    public int Count
    {
        get { return icons != null ? icons.Length : 0; }
    }
}
