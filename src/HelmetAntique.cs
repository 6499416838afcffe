/*
 * A helmet that raises a Hermes helmet chance coefficient while active. FixedUpdate rewrites the
 * shared static value on each physics step while the helmet is activated, so the value is
 * reapplied after any other write. Deactivate sets it back to 1 as the neutral factor.
 */
using UnityEngine;

public class HelmetAntique : HelmetBase
{
    //---------------------------------------------------------------------------
    [SerializeField]
    string[] description;

    [SerializeField]
    float helmetsChanceCoef = 2f;
    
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

    void FixedUpdate()
    {
        if (isHelmetActivated)
        {
            PropertiesResolverHermes.ValueHelmetsChanceCoefHelmet = helmetsChanceCoef;
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        PropertiesResolverHermes.ValueHelmetsChanceCoefHelmet = 1;
    }
}
