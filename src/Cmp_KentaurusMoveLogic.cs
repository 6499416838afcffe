/*
 * Decides each frame whether the centaur should jump and how fast it runs. While it is on the
 * ground, it casts two short rays ahead for obstacles. It also casts them at the player's layer
 * when the player is a PlayerFall. It then passes either the slower or the normal run speed to
 * Kentaurus.Run. Initialize must run before the first LateUpdate, because LateUpdate reads the
 * cached centaur, transform and player references.
 */
using UnityEngine;
using System.Collections.Generic;


public class Cmp_KentaurusMoveLogic : ComponentBase
{

    private int layerMask;
    private int layerMaskPlayerDead;
    private Kentaurus kent;
    private Transform selfTransform;
    private Rigidbody selfRigidBody;
    private GameInfo gameInfo;
    private Transform playerTrans;


    public float JUMP_SPEED = 30.0f;
    public float FORWARD_VISION = 3.0f;
    public float runSpeed = 14.0f;
    public float fakeSpeed = 11f;

    /// <summary>
    /// The ray directions are static, so all instances share them, and the flag makes sure they are
    /// added to the list only once.
    /// </summary>
    private static bool needBuildRays = true;
    private static List<Vector3> rayDir = new List<Vector3>();

    private static void BuildRays()
    {
        if (needBuildRays)
        {
            rayDir.Add(Vector3.right);
            // Index 0 points straight ahead and index 1 points 45 degrees down and forward, which
            // is the order RayCast reads them in.
            rayDir.Add(new Vector3(1, -1, 0).normalized);

            needBuildRays = false;
        }
    }




    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            BuildRays();

            this.kent = this.playObject as Kentaurus;
            this.selfTransform = kent.PlayTransform;
            this.selfRigidBody = kent.rigidbody;

            // Obstacle layers whose presence ahead makes the centaur jump.
            this.layerMask =
                (1 << LayerMask.NameToLayer("_obstacles/Barrier"))
                | (1 << LayerMask.NameToLayer("_obstacles/Sheep"))
                | (1 << LayerMask.NameToLayer("_obstacles/PowerLifter"))
                | (1 << LayerMask.NameToLayer("_other/SheepBag"))
                | (1 << LayerMask.NameToLayer("_obstacles/Ropers"))
                | (1 << LayerMask.NameToLayer("_obstacles/Runner"))
                | (1 << LayerMask.NameToLayer("_obstacles/Giant"))
                | (1 << LayerMask.NameToLayer("DeadBarrier"))
                | (1 << LayerMask.NameToLayer("Shadow"));



            this.layerMaskPlayerDead =
                (1 << LayerMask.NameToLayer("_solrizo/Player"));

            this.gameInfo = GameInfo.GetInstance();
        }

        // The player transform is refreshed on every Initialize, not only the first, so a reused
        // object follows the current player.
        playerTrans = GameInfo.GetInstance().Player.transform;
    }


    private bool RayCast(Vector3 rayStart, float vision, int layer)
    {
        // A hit on either ray counts, so an obstacle that only the lower diagonal reaches still
        // triggers a jump.
        return Physics.Raycast(rayStart, rayDir[0], vision, layer) || Physics.Raycast(rayStart, rayDir[1], vision, layer);
    }


    private void LateUpdate()
    {
        // Rays are cast only on the ground. Kentaurus.Jump sets the flying flag, so one jump is
        // issued per takeoff until LandGround clears it.
        if (kent.IsFly() == false)
        {
            var rayStart = selfTransform.position;

            // The origin is moved 1.5 units ahead and 0.5 up, so the rays start in front of the
            // centaur's own collider.
            rayStart.x += 1.5f;
            rayStart.y += 0.5f;

            var jump = RayCast(rayStart, FORWARD_VISION, layerMask);

            if (!jump && gameInfo.Player is PlayerFall)
            {
                // With the defaults, a fallen player is detected at 0.8 × 3 = 2.4 units, closer
                // than the 3 used for obstacles.
                jump = RayCast(rayStart, FORWARD_VISION * 0.8f, layerMaskPlayerDead);
            }



            if (jump)
            {
                kent.Jump(JUMP_SPEED);
            }


        }

        // The slower speed is used when the player is below the centaur and is no more than 3
        // units behind it. With the defaults that means 11 instead of 14.
        if (playerTrans.position.y < selfTransform.position.y && playerTrans.position.x + 3 > selfTransform.position.x)
        {

            kent.Run(fakeSpeed);
        }
        else
        {
            kent.Run(runSpeed);
        }
    }
}
