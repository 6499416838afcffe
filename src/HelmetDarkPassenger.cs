/*
 * A helmet that replaces the static coin multiplier used by SheepocabraOnHead. On its first
 * Initialize, when a configured mode matched, it saves the current multiplier and writes
 * sheepocabreCoinMulti. On destroy it writes the saved value back if a Player reference was bound.
 */
using UnityEngine;

public class HelmetDarkPassenger : HelmetBase
{
    //---------------------------------------------------------------------------
    [SerializeField]
    float sheepocabreCoinMulti;
    private float sheepocabreCoinMultiDefault;

    [SerializeField]
    string[] description;


    //------------------- DESCRIPTION AND PREVIEW ----------------------

    public override string[] GetDescription()
    {
        return description;
    }

    //------------------------------------------------------------------



    //---------------------------------------------------------------------------

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        // Checking enabled means the multiplier changes only when HelmetBase bound a matching
        // mode.
        if (firstInit && enabled)
        {
            Debug.Log("Sdsd");
            sheepocabreCoinMultiDefault = SheepocabraOnHead.coinMultipler;
            SheepocabraOnHead.coinMultipler = sheepocabreCoinMulti;
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (player)
        {
            Debug.Log("Destroy");
            SheepocabraOnHead.coinMultipler = sheepocabreCoinMultiDefault;
        }
    }
}
