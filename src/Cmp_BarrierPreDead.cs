/*
 * Each Initialize puts the object on the "Shadow" layer. From then on, Update calls End on every
 * frame once the accumulated time reaches workTime, which is 1 second unless SetWorkTime changes
 * it.
 */
using UnityEngine;

public class Cmp_BarrierPreDead : ComponentBase
{
    float time = 0f;
    float workTime = 1;
    //=============================================================
    #region Overrides
    //-------------------------------------------------------------
	public override void Initialize( bool firstInit )
    {
        this.playObject.SetLayer( LayerMask.NameToLayer( "Shadow" ) );
    }
    #endregion

	public void SetWorkTime( float time )
	{
        workTime = time;
	}
	
	private void End()
	{
		
	}
	
	private void Update()
	{
        time += Time.deltaTime;
        if( time >= workTime )
        {
            this.End();
        }
	}
}
