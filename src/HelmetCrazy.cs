/*
 * A helmet with no effect of its own. Its Initialize, Update and Deactivate only defer to
 * HelmetBase or do nothing, so it carries just the base mode binding, the activation flag and a
 * description.
 */
using UnityEngine;

public class HelmetCrazy : HelmetBase
{
    //---------------------------------------------------------------------------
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
        if (firstInit)
        {

        }
    }

    //---------------------------------------------------------------------------

    void Update()
    {

    }


    public override void Deactivate()
    {
        base.Deactivate();
    }
}
