/*
 * A group of spectators that is shown and hidden as one; the manager uses the result of Hide to
 * decide whether to keep it.
 */
using UnityEngine;

public class SpectatorScene : MonoBehaviour {
    [SerializeField]
    private bool unique;
    private Spectator[] children;
    public float points = 100;

    public bool IsUnique() { return unique; }
    

    private void Awake() {
        children = GetComponentsInChildren<Spectator>();
        useGUILayout = false;
    }

	public void Show() {
        // Show can run before Awake, for example on an inactive object, so the child list is
        // filled here.
        if (children == null)
        {
            Awake();
        }
        gameObject.SetActiveRecursively(QualityEnabler.EnableSeatingObjects);
        foreach (var child in children)
        {
            child.Refresh();
        }
    }

    public bool Hide() {
        if(unique)
        {
            // Destroy takes effect only when the frame ends, so the object is still deactivated
            // here; false tells the manager not to reclaim it.
            Destroy(gameObject);
            gameObject.SetActiveRecursively(false);
            gameObject.active = true;
            return false;
        }
        else
        {
            foreach (var child in children)
            {
                child.Disable();
            }

            gameObject.SetActiveRecursively(false);
            // The root stays active while its children are off.
            gameObject.active = true;
            return true;
        }
    }
}
