/*
 * Spawns the pooled object named by keyName at its own position and rotation on its fifth Update,
 * moves it under the same parent, then destroys itself.
 */
using UnityEngine;

public class PlayObjectPawn : MonoBehaviour {

    [SerializeField]
    string keyName;

    private int frmCnt = 0;

    private void Update() {
        if (frmCnt == 4) {
            PlayObject plobj = PlayObjectStorage.GetInstance().CreatePlayObjectByName(keyName, transform.position, transform.rotation, null);
            if (plobj != null) {
                plobj.transform.parent = transform.parent;
            }
            Object.Destroy(gameObject);
        }
        ++frmCnt;
    }
}
