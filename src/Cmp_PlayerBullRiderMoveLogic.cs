/*
 * Each physics step builds the bull's velocity and hands it to PlayerBullRider.SetSpeed. x follows
 * the player's speed plus 10, and y either falls under reduced gravity or, in bonus mode, tracks a
 * height curve.
 */
using UnityEngine;

public class Cmp_PlayerBullRiderMoveLogic : ComponentBase {
	private const float GRAVITY = 0.3f;
    
	private Vector3 vel;
    private PlayerBullRider playerBullRider;
    private float topY;
    [SerializeField]
    private AnimationCurve yCurve;

    public override void Initialize(bool firstInit)
    {
        playerBullRider = playObject.GetComponent<PlayerBullRider>();
		vel.x = PlayerVelocityInfo.Instance.GetVelocity()+10f;
        vel.y = 0;
        topY = playerBullRider.transform.position.y;
        playObject.rigidbody.velocity = new Vector3(vel.x, vel.y, 0);
    }

    void FixedUpdate()
    {
		vel.x = PlayerVelocityInfo.Instance.GetVelocity()+10f;
		
		if(!PlayerBullRider.bonusBull)
        {
			float v =  GRAVITY * PropertiesResolverBull.ValueDistanceScale * 0.8f;
			// Gravity is reduced by v, which is capped at 0.27, so the net pull never drops below
			// 0.03. For example, a scale of 1 gives v = 0.24 and a pull of 0.06.
			vel.y -= (GRAVITY - Mathf.Min(v, 0.27f)) * Time.fixedDeltaTime;
		}
        else
        {
			vel.x *= 2.5f;
			vel.y = Mathf.Lerp(2.9280002f, topY, yCurve.Evaluate(GameInfo.GetInstance().GetRun() / PlayerBullRider.bonusMeters)) - transform.position.y;
			if(GameInfo.GetInstance().GetRun() > PlayerBullRider.bonusMeters) {
				vel.y = -10;
			}
        }

        playerBullRider.SetSpeed(vel);
    }
}
