/*
 * Adds the object's forward x travel, multiplied by meterMult, to the game's run distance each
 * frame; backward movement adds nothing.
 */
using UnityEngine;

public class Cmp_RunMetersCounter : ComponentBase
{
    private float last_x = 0;
    
    
    
    [SerializeField]
    private float meterMult = 1;
    

	public float MeterMult
    {
        get
        {
            return meterMult;
        }
        set
        {
            meterMult = value >= 0 ? value : 0;
        }
    }

	// кэш
	private Transform selftransform;
    //-----------------
    #region Overrides
    //---------------------------------------------
    public override void Initialize( bool firstInit )
	{
		this.selftransform = transform;
		
        // Resets the reference point so that a reused object's jump to its new position is not
        // counted.
        last_x = this.selftransform.position.x;
	}
	
	//---------------------------------------------
    private void Update ()
    {
		float px = this.selftransform.position.x;
		// E.g. moving from 10 to 10.4 with a multiplier of 1.5 adds 0.6.
		float delta = ( px - last_x ) * meterMult;
        if (delta > 0)
        {
            GameInfo.GetInstance().AddRun( delta );
        }
        last_x = px;
    }
    //---------------------------------------------
    #endregion Overrides
    //-----------------
}
