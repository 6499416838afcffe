/*
 * A helmet that sets the levitation power to 0.96 every frame while the component is enabled, with
 * no isHelmetActivated check, and sets it to 0 when destroyed. HelmetHermes writes the same static
 * value, so the last writer in a frame wins.
 */
using UnityEngine;

public class HelmetGoldenWing : HelmetBase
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


    protected override void OnDestroy()
    {
        base.OnDestroy();
        PropertiesResolverLevitation.ValuePowerHelmet = 0;
    }
    public void Update()
    {
        PropertiesResolverLevitation.ValuePowerHelmet = 0.96f;
    }
}
