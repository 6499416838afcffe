/*
 * Spawn marker for the player. MakePlayer creates "_solrizo/Player" at this position and
 * deactivates the marker.
 */
using UnityEngine;

public class PlayerStart : PlayObject
{
    public PlayerStart() : base() { }

    // PlayObject
    public override string GetKeyName() { return "_solrizo/PlayerStart"; }
    public override void Initialize(bool firstInit)
    {
        // Registers itself as the GameInfo player only on later initializations, not the first.
        if (!firstInit) GameInfo.GetInstance().Player = this;
    }
    
    public void MakePlayer() 
    {
        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/Player", transform.position, Quaternion.identity, null, false);
        PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
    }

    void Update()
    {
    }

}
