/*
 * Touch aiming and firing of hand bullets for the player. A touch that begins on the left half of
 * the screen starts aiming and slows time to 0.2, and the arrow shows direction and power.
 * Releasing that finger, or holding it past 1000 ms of real time, fires through HandBulletManager.
 * The aiming state in touchDown, touchDownId, touchBegined and lastTick carries across frames, and
 * CancelBulletSheep clears it.
 */
using UnityEngine;
using System;

public class PlayerExtenser : PlayObject
{
    [SerializeField]
    private PlayerArrow playerArrow = null;
    [SerializeField]
    private Transform parentForArrow = null;
    [SerializeField]
    private Vector3 anchor;

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if(this.playerArrow != null)
        {
            playerArrow.SetSpriteEnabled(false);
        }
        // Resets the static flag on every initialization.
        PropertiesResolverLevitation.ValueIsPlayerSheepRider = false;
    }

    public override string GetKeyName() {
        return "unknownKeyName";
    }


    protected void CancelBulletSheep()
    {
        // Time scale is restored only if aiming was under way.
        if (touchBegined)
        {
            Time.timeScale = 1f;
            if (playerArrow != null)
            {
                playerArrow.SetSpriteEnabled(false);
            }
        }
        touchDownId = -1;
        touchBegined = false;
    }

    protected bool IsSkipJump()
    {
        // With no sheep bullets it reports false; otherwise any touch that began on the right half
        // this frame counts.
        if (GameInfo.GetInstance().SheepBulletCount < 1)
        {
            return false;
        }
        bool result = false;

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                if (touch.position.x > Screen.width / 2f)
                {
                    result = true;
                    break;
                }
            }
        }
       
        if (result)
        {
            return true;
        }

        return false;
    }



    protected bool UpdateEvent()
    {
        // The result of UpdateBulletSheep is ignored; it always returns true.
        UpdateBulletSheep();
        return true;
    }



    private Vector3 touchDown = Vector3.zero;
    private bool touchBegined = false;
    private int lastTick = 0;
    private float power = 10f;
    private int touchDownId = -1;

    private bool UpdateBulletSheep()
    {
        const float SPEED_POWER_CORRECTION = 12f;
        const float MIN_POWER = 20f;
        const float MAX_POWER = 35f;

        // Slow motion at 0.2 stays above the 0.01 threshold, so aiming keeps updating while time
        // is slowed.
        if (Time.timeScale < 0.01f||GameInfo.GetInstance().SheepBulletCount < 1)
        {
            return false;
        }

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                // A new left-half touch restarts aiming even if aiming is already under way; only
                // the first such touch in a frame is taken.
                if (touch.position.x < Screen.width / 2f)
                {
                    touchDownId = touch.fingerId;
                    touchDown = touch.position;
                    Time.timeScale = 0.2f;
                    touchBegined = true;
                    // Masking clears the sign bit, so the tick count is never negative.
                    lastTick = Environment.TickCount & Int32.MaxValue;
                    break;
                }
            }
        }
        Vector3 touchBeginedPosition = Vector3.zero;
        bool touchEvent = false;

        if (touchBegined)
        {
            touchEvent = false;
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == touchDownId)
                {
                    touchBeginedPosition = touch.position;
                    touchEvent = true;
                    break;
                }
            }
            if (touchEvent)
            {
                Time.timeScale = 0.2f;
                Vector3 wDown = Camera.mainCamera.ScreenToWorldPoint(touchBeginedPosition);
                Vector3 wUp = Camera.mainCamera.ScreenToWorldPoint(touchDown);
                Vector3 dirPointer = wDown - wUp;
                dirPointer.z = 0;
                // Power is the drag length times 12, clamped to 20..35; a length of 2 gives 24,
                // and a length of 1 gives 12, which rises to 20.
                power = dirPointer.magnitude * SPEED_POWER_CORRECTION;
                if (power < MIN_POWER)
                {
                    power = MIN_POWER;
                }
                else if (power > MAX_POWER)
                {
                    power = MAX_POWER;
                }
                if (playerArrow != null)
                {
                    // Drags shorter than about 0.707 world units (squared length 0.5) hide the
                    // arrow.
                    if (dirPointer.sqrMagnitude < 0.5f)
                    {
                        playerArrow.SetSpriteEnabled(false);
                    }
                    else
                    {
                        playerArrow.SetSpriteEnabled(true);
                        dirPointer.Normalize();
                        // The arrow sits 0.3 + power / 20 from the anchor, for example 1.5 at
                        // power 24, and is rotated 180 degrees from the drag direction.
                        dirPointer *= 0.3f + power / 20f;
                        playerArrow.SetPositionLocal(dirPointer.x + anchor.x, dirPointer.y + anchor.y);
                        playerArrow.SetRotation2D(Mathf.Atan2(dirPointer.y, dirPointer.x) * Mathf.Rad2Deg + 180f);
                    }
                }
                else
                {
                    Debug.LogError("no sheepBulletDirection");
                }
            }
        }

        touchEvent = false;
        Vector3 touchPosition = Vector3.zero;

        int currentTick = Environment.TickCount & Int32.MaxValue;
        // More than 1000 ms of real time after the touch began, the shot fires on its own, using
        // the current position of the aiming finger.
        bool isTouchedForwardForTimeover = ((currentTick - lastTick) > 1000) && touchBegined;

        touchEvent = false;
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (touch.fingerId == touchDownId)
                {
                    touchPosition = touch.position;
                    touchEvent = true;
                    touchDownId = -1;
                    break;
                }
            }
        }

        if ((touchEvent && touchBegined) || isTouchedForwardForTimeover)
        {
            if (isTouchedForwardForTimeover)
            {
                touchPosition = touchBeginedPosition;
            }

            if (playerArrow != null)
            {
                playerArrow.SetSpriteEnabled(false);
            }
            Vector3 wDown = Camera.mainCamera.ScreenToWorldPoint(touchPosition);
            Vector3 wUp = Camera.mainCamera.ScreenToWorldPoint(touchDown);
            Vector3 dirPointer = wDown - wUp;
            dirPointer.z = 0;
            touchBegined = false;

            Time.timeScale = 1f;

            // A short drag ends aiming and restores time without firing.
            if (dirPointer.sqrMagnitude < 0.5f)
            {
                return false;
            }
            dirPointer.Normalize();
            // The shot uses a fixed speed of 35 along the drag direction, plus the player's
            // horizontal velocity, and passes the player's z as the correction.
            dirPointer *= 35f;
            dirPointer.x += rigidbody.velocity.x;
            HandBulletManager.Instance.Fire(dirPointer, rigidbody.position.z);
        }
        return true;
    }
 
}
