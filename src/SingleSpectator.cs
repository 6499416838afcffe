/*
 * Spectator with empty Refresh and Disable, so it keeps its placed sprite.
 */
using UnityEngine;

public class SingleSpectator : Spectator {

    public override void Refresh() {
    }

    public override void Disable()
    {
    }
}
