/*
 * Base for crowd members: Start sets a depth 2 below the z of the BackGround-tagged object, then
 * calls the subclass Refresh.
 */
using UnityEngine;
using System;

public abstract class Spectator : MonoBehaviour {
    protected static float z = -1000;

    public static System.Random random = new System.Random(DateTime.Now.Millisecond);

    public abstract void Refresh();
    public abstract void Disable();
    // Use this for initialization
    void Start() {
        if (z < -100)
        {
            z = GameObject.FindGameObjectWithTag("BackGround").transform.position.z - 2;
        }

        var tr = transform;
        var pos = tr.position;
        // All spectators share the first lookup of z; local y 0 gives z + 0.1, and each unit
        // higher adds 0.01.
        pos.z = z + (tr.localPosition.y + 10) * 0.01f;
        tr.position = pos;
        Refresh();
    }
}
