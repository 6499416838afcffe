/*
 * Animates one detached cloak sprite that falls to the ground and drifts sideways after Set places
 * it. Awake registers the static instance, moves it far off-screen and caches the ground height
 * plus 0.5. Each Update drops it faster with a higher stored velocity coefficient, damps its
 * horizontal speed and tilts it along its fall. Once it rests on the ground, Update levels it and
 * stops the sprite.
 */
using UnityEngine;

public class LostCloak : MonoBehaviour
{
    private const float gravityY = -3f;

    private static LostCloak instance = null;
    public static LostCloak Instance { get { return instance; } }

    [SerializeField]
    private exSpriteAnimation sprite;

    private Transform t;

    private float groundY;

    private float velocityX;

    private float coef = 1;

    private void Awake()
    {
        instance = this;
        t = transform;
        t.Translate(-1000f, -1000f, -1000f);
        groundY = Ground.GetInstance().GetHeighGround() + 0.5f;
    }

    private void Update()
    {
        Vector3 p = t.position;

        // With coef 0.5 and a 0.02 s frame, it drops 0.02 * 3 * 1.5 = 0.09 per frame, clamped at
        // groundY.
        p.y = Mathf.Max(p.y + Time.deltaTime * gravityY * (1f + coef), groundY);
        // Loses about 4% of horizontal speed per 0.02 s frame; sideways motion stops once
        // grounded.
        velocityX *= (1 - Time.deltaTime * 2f);
        p.x += p.y != groundY ? velocityX * Time.deltaTime : 0;
        t.position = p;

        Quaternion q = t.rotation;
        if (p.y != groundY)
        {
            q = Quaternion.Lerp(q, Quaternion2DHelper.RotationWithRadians(Mathf.Atan2(gravityY, velocityX)), Time.deltaTime * 5);
        }
        else
        {
            q = Quaternion.Lerp(q, Quaternion.identity, Time.deltaTime * 5);
            sprite.Stop();
        }

        t.rotation = q;
    }

    public void Set(string anim, Quaternion rotation, Vector3 position, float time)
    {
        t.rotation = rotation;
        t.position = position;
        sprite.Play(anim);
        sprite.GetCurrentAnimation().time = time;
        coef = PlayerVelocityInfo.Instance.VelocityCoef;
        velocityX = PlayerVelocityInfo.Instance.GetVelocity() * 0.9f;
    }
}
