/*
 * Drives the regular sheep rider with a press-and-hold scheme. A short press on the ground
 * launches a jump. Holding the button in the air then overrides upward speed with a value captured
 * at takeoff, which decays over time. jumpTime measures seconds since the jump, and keyPressedTime
 * measures how long the button has been held and is reset on release.
 */
using UnityEngine;

public class Cmp_PlayerSheepRiderExControl  : Cmp_PlayerSheepRiderControl{

    // "нагрузка" на прыжок игрока
    protected float jumpTime;
    // принудительная скорость по игрику при удержании кнопки
    protected float forcedVelocityY;
    protected float keyPressedTime;
    /// <summary>
    /// This factor shapes the hold thresholds and the decay rate. With 0.65, the minimum speed is
    /// 8.25, the early window is 0.825 × TOUCH_DELAY_JUMP, and the decay is 0.0675 per 1/50 s.
    /// </summary>
    protected float jumpKoef = 0.65f;

    public float JumpTime {
        get { return jumpTime; }
        set { jumpTime = value; }
    }
    public float KeyPressedTime {
        get { return keyPressedTime; }
        set { keyPressedTime = value; }
    }

    public override void Initialize(bool firstInit) {
        base.Initialize(firstInit);

        if (!Application.isPlaying) { return; }

        jumpTime = JUMP_TIME + PropertiesResolverJump.ValueTimeMaxJumpSheep;
    }

    public override void Jump() {
        base.Jump();
        // A huge jumpTime sends any hold after this jump straight to the decaying branch, skipping
        // the early window.
        jumpTime = 100500;
    }

    protected override void Update() {
        base.Update();

        bool mouseDeltaMinus0 = false;

        if (Input.GetMouseButton(0)) {
            mouseDeltaMinus0 = true;
        } else if (Input.GetMouseButtonUp(0)) {
            // On release, jumpTime resets to JUMP_TIME plus the upgrade bonus, and the Update then
            // adds deltaTime to it.
            jumpTime = JUMP_TIME + PropertiesResolverJump.ValueTimeMaxJumpSheep;
        }

        if (mouseDeltaMinus0) {
            HeroUp();
            keyPressedTime += Time.deltaTime;
        }
        else {
            keyPressedTime = 0;
        }

        if (!mouseDeltaMinus0) {
            // Clearing the speed on release keeps a later hold in the same flight from boosting,
            // because the value stays under 8.25.
            forcedVelocityY = 0;
        }
        jumpTime += Time.deltaTime;
    }

    private void HeroUp() {
        if (m_playerSheepRider.IsFly()) {
            float jk = jumpKoef;
            // Below this threshold, holding in the air has no effect.
            if (forcedVelocityY > 5 + 5 * jk) {
                // Inside the early window the speed is 0.8825 × forcedVelocityY, leaving the
                // stored value unchanged. After it, the stored value decays each frame. At 60 fps
                // the factor is about 0.944, so 20 becomes about 18.9.
                if (jumpTime > TOUCH_DELAY_JUMP * (0.5f + 0.5f * jk)) {                    
                    forcedVelocityY *= 1.0f - (0.1f - 0.05f * jk) * Time.deltaTime * 50;
                    m_playerSheepRider.SetUpSpeed(forcedVelocityY);
                }
                else {
                    m_playerSheepRider.SetUpSpeed(forcedVelocityY * (0.85f + 0.05f * jk));
                }                
            }
        }
        else {
            // A ground jump fires only on a quick press. Setting keyPressedTime to a huge value
            // stops a long hold from jumping again after landing, until the button is released.
            // Only a jump that fires is counted.
            if (keyPressedTime < TOUCH_DELAY_JUMP) {
                GameInfo.GetInstance().JumpCount += 1;
                m_playerSheepRider.Jump(20 + PropertiesResolverJump.ValuePowerTotal);
                // Resetting jumpTime to 0 opens the early window. The huge keyPressedTime blocks a
                // repeat jump until release.
                jumpTime = 0;
                keyPressedTime = 100500;
                // The takeoff velocity reported right after Jump becomes the speed that the hold
                // keeps.
                forcedVelocityY = m_playerSheepRider.rigidbody.velocity.y;
            }
        }
    }

}
