/*
 * A helmet that sets the bull distance scale to persent as a fraction, so the default 10 becomes
 * 0.1. Awake writes it once and Update rewrites it every frame without checking isHelmetActivated.
 * OnDestroy sets it to 0.
 */
using UnityEngine;

public class HelmetFootbull : HelmetBase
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


	[SerializeField]
    int persent = 10;
    //---------------------------------------------------------------------------

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {

        }
    }

	void Awake()
	{
        // Dividing by 100f keeps the result in floating point; the integer division 10 / 100 would
        // give 0.
        PropertiesResolverBull.ValueDistanceScaleHelmet = persent / 100f;
	}

	//---------------------------------------------------------------------------

	void Update()
	{
        PropertiesResolverBull.ValueDistanceScaleHelmet = persent / 100f;
	}


    protected override void OnDestroy()
    {
        base.OnDestroy();
        PropertiesResolverBull.ValueDistanceScaleHelmet = 0.0f;
    }
}
