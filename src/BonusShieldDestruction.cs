/*
 * Throws the shield fragments outward, adds part of the player's speed to them, and destroys the
 * whole effect after five seconds.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BonusShieldDestruction : MonoBehaviour
{
    /// <summary>
    /// Частицы.
    /// </summary>
    [SerializeField]
    private Rigidbody[] particles;

    private void Awake()
    {
        foreach (var rigidbody in particles)
        {
            // For a fragment at local x 0.5 with a player velocity of 10, the x speed is 0.5*6 + 3
            // = 6 and the spin about z is -30.
            Vector3 velocity = rigidbody.transform.localPosition * 6f + new Vector3(PlayerVelocityInfo.Instance.GetVelocity() * .3f, 0f, 0f);
            rigidbody.velocity = velocity;
            rigidbody.angularVelocity = new Vector3(0f, 0f, -velocity.x * 5f);
        }

        Destroy(gameObject, 5f);
    }
}
