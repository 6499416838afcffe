/*
 * Helmet that only supplies its serialized description and adds no behaviour of its own.
 */
using UnityEngine;




public class HelmetTrex : HelmetBase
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
    }
}
