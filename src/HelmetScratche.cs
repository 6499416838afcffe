/*
 * Keeps the Scratche flag set on the on-head controller while this helmet is active. It sets the
 * flag on each Initialize and again on every physics step, and clears it in Deactivate before the
 * base deactivation runs. Each access first checks that the controller instance exists.
 */
using UnityEngine;




public class HelmetScratche : HelmetBase
{
    [SerializeField]
    private string[] description;

    public override string[] GetDescription()
    {
        return description;
    }


    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {


        }

        if (SheepocabraOnHeadController.Instance != null)
        {
            SheepocabraOnHeadController.Instance.Scratche = true;
        }
    }


    /// <summary>
    /// Setting the flag again on every step restores it if anything else clears it.
    /// </summary>
    private void FixedUpdate()
    {
        if (SheepocabraOnHeadController.Instance != null)
        {
            SheepocabraOnHeadController.Instance.Scratche = true;
        }
    }


    public override void Deactivate()
    {
        if (SheepocabraOnHeadController.Instance != null)
        {
            SheepocabraOnHeadController.Instance.Scratche = false;
        }
        base.Deactivate();
    }
}
