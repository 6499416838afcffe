/*
 * Trigger volume that returns any entering collider's PlayObject to the pool.
 */
using UnityEngine;

public class PlayObjectWiper : MonoBehaviour {

    PlayObjectStorage storage;
    void Start() {
        storage = PlayObjectStorage.GetInstance();
    }

    void OnTriggerEnter(Collider collider) {
        PlayObject po = collider.GetComponent<PlayObject>();
        if (po != null) {
            storage.DeactivatePlayObject(po);
        }
    }
}
