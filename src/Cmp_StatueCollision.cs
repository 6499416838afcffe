/*
 * Routes collisions of one statue part to sounds and to the Statue's death or head-drop logic.
 * Each part has a flag so the player-contact sound plays only once per initialisation.
 */
using UnityEngine;

/// <summary>
/// Collision
/// </summary>
public class Cmp_StatueCollision : ComponentBase
{
    [SerializeField]
    private Statue statue;

    [SerializeField]
    private Cmp_StatueSounds sounds;

    [SerializeField]
    private bool isHead;

    private bool hitWithStatue;
    private bool jumpOnTheHead;

    public override void Initialize(bool firstInit = false)
    {
        hitWithStatue = jumpOnTheHead = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        var player = GameInfo.GetInstance().Player;
        bool isPlayer = player != null && collision.gameObject == player.gameObject;
        // For the body part, contact with the player kills the statue; contact with anything else
        // only plays the ground sound.
        if (!isHead)
        {
            if (isPlayer)
            {
                if (!hitWithStatue)
                {
                    sounds.HitWithStatue();
                    hitWithStatue = true;
                }
                statue.Die();
            }
            else
            {
                sounds.StatueHitWithGround();
            }
        }
        else
        {
            if (isPlayer)
            {
                if (!jumpOnTheHead)
                {
                    sounds.JumpOnTheHead();
                    jumpOnTheHead = true;
                }
            }
            else
            {
                sounds.HeadHitWithGround();
            }


            // The head drops on any collision, and a player hit doubles the launch factor (2
            // versus 1). Statue ignores repeated drops once the head is down.
            statue.DropTheHead(isPlayer ? 2f : 1f);
        }
    }
}
