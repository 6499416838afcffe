/*
 * A helmet with only a description and the HelmetBase mode binding; it adds no behaviour of its
 * own.
 */
using UnityEngine;

public class HelmetFootball : HelmetBase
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



}
