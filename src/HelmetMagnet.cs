/*
 * A helmet that turns on the magnet resolver's helmet flag every frame while activated and turns
 * it off when destroyed, after the base has deactivated the helmet.
 */
using UnityEngine;

public class HelmetMagnet : HelmetBase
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
	protected void OnDestroy()
	{
        base.OnDestroy();
		PropertiesResolverMagnet.ValueUseHelmet = false;
	}

	//---------------------------------------------------------------------------

	public void Update()
	{
		if (isHelmetActivated)
		{
			// Rewritten every frame, so the flag returns to true after any other write while the
			// helmet is active.
			PropertiesResolverMagnet.ValueUseHelmet = true;
		}
	}
}
