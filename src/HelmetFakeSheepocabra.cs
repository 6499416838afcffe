/*
 * A helmet that sets SheepocabraOnHeadController's fake sheepocabra count to its configured value,
 * 3 by default. It writes the value at Initialize and again on every physics step, so the count is
 * set once the controller exists and restored if it is changed. Deactivate sets it to 0 before the
 * base clears the activation flag.
 */
using UnityEngine;

public class HelmetFakeSheepocabra : HelmetBase
{
    //---------------------------------------------------------------------------
    [SerializeField]
    string[] description;

    [SerializeField]
    int fakeSheepocabras = 3;
    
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

        if(SheepocabraOnHeadController.Instance != null)
        {
            SheepocabraOnHeadController.Instance.FakeSheepocabras = fakeSheepocabras;
        }
    }

    //---------------------------------------------------------------------------

    void FixedUpdate()
    {
        // This write is not gated on isHelmetActivated; it stops only when the component is
        // disabled.
        if (SheepocabraOnHeadController.Instance != null)
        {
            SheepocabraOnHeadController.Instance.FakeSheepocabras = fakeSheepocabras;
        }
    }

    public override void Deactivate()
    {
        if (SheepocabraOnHeadController.Instance != null)
        {
            SheepocabraOnHeadController.Instance.FakeSheepocabras = 0;
        }

        base.Deactivate();
    }
}
