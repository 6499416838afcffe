/*
 * Gives callers a lock flag and a position for its GameObject. Lock stores the flag and activates
 * the object and its children with that same value, so locked means shown.
 */
using UnityEngine;

public class MarketUI_SurvivalStart : MonoBehaviour {
	Transform t;
    GameObject g;
    bool isLock;
    readonly Vector3 scale;
    
	void Awake () {
		t = transform;
        g = gameObject;
	}

	public void Lock(bool isLock) {
        this.isLock = isLock;
        g.SetActiveRecursively(isLock);
    }
    
    public bool Lock() {
        return isLock;
    }
       
    public Vector3 Position {
        get {return t.position;}
        set {t.position = value;}
    }
}
