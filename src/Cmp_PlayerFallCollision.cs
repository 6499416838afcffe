/*
 * Counts what the falling player's body hits during a short window after a death starts. Setting
 * StartDeath to true resets the timer, enables counting and moves the body onto the named player
 * layer. Update then accumulates time and, after ACTIVE_TIME seconds, turns counting off and moves
 * the body to the "Casper" layer. While counting is on, OnCollisionEnter matches the other
 * object's tag and increments the matching GameInfo counter. For most tags it also adds one to an
 * objective group's progress.
 */
using UnityEngine;

public class Cmp_PlayerFallCollision : ComponentBase
{
    #region Const fields
    private const float ACTIVE_TIME = 2.5f;
    #endregion

    #region Private fields
    private bool startDeath = false;
    /// <summary>
    /// Gate for OnCollisionEnter. It is true only between StartDeath being set to true and the
    /// timer running out.
    /// </summary>
    private bool needObjectivesControl = false;

    private float time = 0f;

    private PlayerFall m_playerFall;
    #endregion

    #region Public properties
    public bool StartDeath
    {
        get
        {
            return startDeath;
        }
        set
        {
            startDeath = value;

            if (value)
            {
                // Because the timer restarts here, setting StartDeath to true again during an
                // active window extends it to a full ACTIVE_TIME from that moment.
                time = 0;
                needObjectivesControl = true;
                // Puts the body on the named player layer for the counting window; Update switches
                // it to "Casper" when the window ends.
                m_playerFall.gameObject.layer = LayerMask.NameToLayer("_solrizo/Player");
            }
        }
    }
    #endregion

    #region Override methods
    public override void Initialize(bool firstInit)
    {
        // Fetched on every initialization. The StartDeath setter dereferences it, so it must be
        // set before that setter runs with true.
        m_playerFall = playObject.GetComponent<PlayerFall>();
    }

    void OnCollisionEnter(Collision other)
    {
        if (!needObjectivesControl)
        {
            return;
        }

        GameObject otherObject = other.gameObject;

        // Tags are tested in order and only the first match counts, so each contact adds to
        // exactly one counter.
        if (otherObject.CompareTag("Runner"))
        {
            GameInfo.GetInstance().RunnerCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit", 1f, false);
        }
        else if (otherObject.CompareTag("Sheep"))
        {
            GameInfo.GetInstance().SheepCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
        }
        else if (otherObject.CompareTag("Barrier"))
        {
            GameInfo.GetInstance().BarrierCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("BarrierHit", 1f, false);
        }
        else if(otherObject.CompareTag("BullMan"))
        {
            GameInfo.GetInstance().BullmanCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("BullmanHit", 1f, false);
        }
        else if (otherObject.CompareTag("Bull"))
        {
            // Bull hits are counted in GameInfo but feed no objective group.
            GameInfo.GetInstance().BullCollision++;
        }
        else if (otherObject.CompareTag("PowerLifter"))
        {
            GameInfo.GetInstance().PowerlifterCollision++;
            // The three powerlifter tags keep separate counters but all feed the same
            // PowerLifterHit group.
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1, false);
        }
        else if (otherObject.CompareTag("PowerLifterBag"))
        {
            GameInfo.GetInstance().PowerlifterBagCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1, false);
        }
        else if (otherObject.CompareTag("PowerLifterStick"))
        {
            GameInfo.GetInstance().PowerlifterStickCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1, false);
        }
        else if (otherObject.CompareTag("SheepBag"))
        {
            // SheepBag, SheepRope, SheepFly and SheepFly_Ground each keep their own counter, yet
            // all feed the SheepHit group along with plain Sheep.
            GameInfo.GetInstance().SheepBagCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1, false);
        }
        else if (otherObject.CompareTag("Ropers"))
        {
            GameInfo.GetInstance().RopersCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("RoperHit", 1, false);
        }
        else if (otherObject.CompareTag("SheepRope"))
        {
            GameInfo.GetInstance().SheepRopeCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1, false);
        }
        else if (otherObject.CompareTag("SheepFly"))
        {
            GameInfo.GetInstance().SheepFlyCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1, false);
        }
        else if (otherObject.CompareTag("SheepFly_Ground"))
        {
            GameInfo.GetInstance().SheepFlyGroundCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1, false);
        }
        else if (other.gameObject.CompareTag("HighScoreStatue"))
        {
            // Both statue tags add to the same StatueCollision counter and feed no objective
            // group.
            GameInfo.GetInstance().StatueCollision++;
        }
        else if (other.gameObject.CompareTag("StatueHead"))
        {
            GameInfo.GetInstance().StatueCollision++;
        }
    }

    void Update()
    {
        if (startDeath)
        {
            // Falls back to fixedDeltaTime when deltaTime is zero, e.g. when the time scale is
            // zero, so the window still ends.
            time += Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime;

            // With 2.5 s and 60 fps steps of about 0.0167 s, this fires after roughly 150 frames.
            if (time >= ACTIVE_TIME)
            {
                startDeath = false;
                needObjectivesControl = false;
                m_playerFall.gameObject.layer = LayerMask.NameToLayer("Casper");
            }
        }
    }
    #endregion
}
