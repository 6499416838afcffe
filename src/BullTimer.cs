/*
 * Counts down three seconds before a bull appears. Update lowers the remaining time and, whenever
 * its truncated whole seconds change, passes the new value to registered IBullTimer listeners. At
 * zero it spawns the bull, deactivates itself after a delay and asks every listener to hide. The
 * camera and bull height are static and set on the first Initialize, which GetNewBullPosition
 * relies on.
 */
using System.Collections.Generic;
using UnityEngine;

public class BullTimer : PlayObject {
    const float MAX_TIME = 3.0f;
    TittleInfo[] newTittles = new TittleInfo[3];
    
    private List<IBullTimer> m_listeners = new List<IBullTimer>();
    float time;
    
    int sec;
    static Camera mainCamera;
    private static float bullStartY;
    PlayObjectStorage storage;
    
    //=============================================================
    #region Overrides
    //-------------------------------------------------------------
	public override string GetKeyName()
    {
        return "_other/BullTimer";
	}
	
	public override void Initialize(bool firstInit)
	{
        this.time = MAX_TIME;
        // Starts one above the truncated time (4 for 3.0), so the first Update, where the time
        // truncates to 2, always counts as a change.
        this.sec = (int)this.time + 1;
        
        // Listeners are dropped on every Initialize, so each one has to register again after the
        // timer is reset.
        this.m_listeners.Clear();
        
        if( firstInit )
        {
            this.newTittles[0] = new TittleInfo( "奶牛", 5.0f, 1.2f );
            this.newTittles[1] = new TittleInfo( "载着", -3.0f, 1.2f );
            this.newTittles[2] = new TittleInfo( "你!!!", 6.0f, 1.2f );
            this.storage = PlayObjectStorage.GetInstance();
            BullTimer.mainCamera = Camera.mainCamera;

            BullTimer.bullStartY = Ground.GetInstance().GetHeighGround() + 5.0f;
        }
        else
        {
            TittleManager.Instance.ShowText( this.newTittles, TittlePos.Left );
        }
    }

    public void AddListener( IBullTimer listener )
    {
        this.m_listeners.Add( listener );
    }
    //-------------------------------------------------------------
    #endregion
    //=============================================================
    
    private void Update()
    {
        this.time -= Time.deltaTime;

        int newSec = (int)this.time;
        
        // Casting truncates toward zero, so 0.99 gives 0 and hides the timer; below −1 the value
        // is negative and TimeChanged neither ticks nor hides.
        if( newSec != this.sec )
        {
            this.TimeChanged( newSec );
        }
    }

    private void TimeChanged( int seconds )
    {
        this.sec = seconds;

        if( this.sec > 0 )
        {
            foreach( var elem in this.m_listeners )
            {
                elem.TickTime( this.sec );
            }
        }
        else if( this.sec == 0 )
        {
            this.Hide();
            foreach( var elem in this.m_listeners )
            {
                elem.Hide();
            }
        }
    }

    private void Hide()
    {
        this.storage.CreatePlayObjectByName( "_other/Bull", BullTimer.GetNewBullPosition(), Quaternion.identity, null, false );
        this.storage.DeactivatePlayObject( this, 1.0f );
    }

    public static Vector3 GetNewBullPosition()
    {
        // Two units left of the camera's bottom-left screen corner in world space, at ground
        // height plus 5.
        return new Vector3( mainCamera.ScreenToWorldPoint( Vector3.zero ).x - 2, BullTimer.bullStartY, 0 );
    }
}
