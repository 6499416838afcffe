/*
 * Registers with MainThread in Awake, so MainThread must already exist, and spawns the player at a
 * fixed position on each level start.
 */
using UnityEngine;

public class PlayerCreator : MonoBehaviour, IMainThread {

    void Awake() {
        MainThread.GetInstance().AddListener(this);
    }

    public void LevelStart() {
        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/Player", new Vector3(2.929249f, 3.404387f, 0), Quaternion.identity, null);
    }

    public void LevelEnd() {

    }

    public void PlayerDeath() {

    }

    public void PlayerFinish() {
        
    }

    public void PlayerDeathStart() {

    }
}
