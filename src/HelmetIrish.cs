/*
 * A helmet that adds ADDITIONAL_PERCENT, 10, to the view chance of the magnet, shield and time
 * power-ups. On each physics step while activated it rewrites all three static values, and
 * Deactivate zeroes them, so an inactive helmet adds nothing.
 */
using UnityEngine;

public class HelmetIrish : HelmetBase
{
    //---------------------------------------------------------------------------
    const int ADDITIONAL_PERCENT = 10;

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

	void FixedUpdate()
	{
		if (isHelmetActivated)
		{
			// All three are written together, keeping the bonus equal across the three power-ups.
			PropertiesResolverMagnet.ValueViewChanceHelmet = ADDITIONAL_PERCENT;
            PropertiesResolverShield.ValueViewChanceHelmet = ADDITIONAL_PERCENT;
            PropertiesResolverTime.ValueViewChanceHelmet = ADDITIONAL_PERCENT;
		}
	}

    public override void Deactivate()
    {
        base.Deactivate();
        PropertiesResolverMagnet.ValueViewChanceHelmet = 0;
        PropertiesResolverShield.ValueViewChanceHelmet = 0;
        PropertiesResolverTime.ValueViewChanceHelmet = 0;
    }
}
