/*
 * Marks one spline point as a GameObject and exposes its position in 2D. NewSplinePoint creates,
 * names and parents the object, then places it in world or parent-local space.
 */
using UnityEngine;


public class SplinePoint : MonoBehaviour
{
    public Vector2 Position
    {
        get
        {
            // Drops z when read.
            return transform.position;
        }
        set
        {
            // Writing always resets z to 0, whatever it was before.
            transform.position = new Vector3(value.x, value.y, 0);
        }
    }

    public Vector2 LocalPosition
    {
        get
        {
            return transform.localPosition;
        }
        set
        {
            transform.localPosition = new Vector3(value.x, value.y, 0);
        }
    }

    public static SplinePoint NewSplinePoint(Transform parent, Vector2 position, bool globalPosition = true)
    {
        GameObject pointObject = new GameObject();
        SplinePoint point = pointObject.AddComponent<SplinePoint>();
        // The parent is set before the position, so a local position is taken relative to the new
        // parent.
        pointObject.transform.parent = parent;
        pointObject.name = "splinePoint";
        if (globalPosition)
        {
            point.Position = position;
        }
        else
        {
            point.LocalPosition = position;
        }
        return point;
    }
}
