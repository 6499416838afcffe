/*
 * Scripts a runner's approach to a point ahead of it. While TargetX is non-negative, LateUpdate
 * sets the horizontal velocity so that the object's progress from startX to startX + TargetX
 * matches the player's progress toward the same point. When the player arrives, the final speed is
 * handed to the run or sheep move logic.
 */
using UnityEngine;

public class Cmp_FakeRun : ComponentBase
{
	
	private float startX;
	private float playerStartX;
	private exSpriteFont text;
    private Cmp_RunnerMoveLogic rml;
    private Cmp_SheepMoveLogic sml;
    /// <summary>
    /// −1 means no target; any negative value turns the scripted run off.
    /// </summary>
    private float targetX = -1;
    
    public float Fear { get; set; }

    public float TargetX
    {
        get
        {
            return targetX;
        }
        set
        {
            targetX = value;
        }
    }

	public override void Initialize( bool firstInit )
	{
        startX = transform.position.x;
        targetX = -1;
        
        if(GameInfo.GetInstance().Player)
            playerStartX = GameInfo.GetInstance().Player.transform.position.x;

		if( firstInit )
		{
            rml                 = this.playObject.GetComponent<Cmp_RunnerMoveLogic >();
            sml                 = this.playObject.GetComponent<Cmp_SheepMoveLogic  >();
		}
        
        Fear = 0;
	}
	
	void LateUpdate ()
    {
        PlayObject player = GameInfo.GetInstance().Player;
        if ( player is PlayerFall )
            targetX = -1;

        if (targetX < 0)
            return;

        float playerPos = GameInfo.GetInstance().Player.transform.position.x;
        Vector3 pos = transform.position;
        
        float target = targetX + startX;
        
        if ((playerPos > pos.x && playerPos < target) || pos.x > target) {         
			targetX = -1;
            return;
        }

        
        // E.g. player start −10, player at 5 and point 20 give 15 / 30 = 0.5, so the object aims
        // halfway between startX and the point.
        float now = (playerPos - playerStartX) / (target-playerStartX);

        Vector3 velocity = rigidbody.velocity;
        
        float tx = Mathf.Lerp(pos.x, Mathf.Lerp(startX, target, now), 1);
        
        // The speed that reaches that spot within one physics step; it is blended with the current
        // velocity by now², so early on the current speed dominates.
        velocity.x = (tx - pos.x)/Time.fixedDeltaTime;

        velocity = Vector3.Lerp( rigidbody.velocity, velocity, now * now );
		
        // Fear pushes the target further ahead each frame and decays by about 10% of itself per
        // second.
        TargetX += Fear;
        Fear -= Fear * Time.smoothDeltaTime * 0.1f;
        
        if( velocity.x > 0 )
        {
            this.rigidbody.velocity = velocity;
        }

        if( now >= 1 )
        {
	        targetX = -1;
            if( rml )
            {
                rml.fakeSpeed           = velocity.x;
            }
            else if( sml )
            {
                sml.fakeSpeed           = velocity.x;
            }
        }
	}
}
