/*
 * A helmet that sets the Hermes Solrizo defence value to its deffence setting, 1 by default, every
 * frame while activated, and puts it back to 0 when destroyed. The per-frame write reapplies the
 * value after any other change.
 */
using UnityEngine;

public class HelmetSolrizoDeffence : HelmetBase
{
    //---------------------------------------------------------------------------
    [SerializeField]
    string[] description;

    [SerializeField]
    int deffence =1;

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
        if (firstInit)
        {

        }
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        PropertiesResolverHermes.ValueSolrizoDeffenceHelmet = 0;
    }
    public void Update()
    {
        if (isHelmetActivated)
        {
            PropertiesResolverHermes.ValueSolrizoDeffenceHelmet = deffence;
        }
    }
}
