/*
 * Makes the rider on the happy sheep bounce on its own and lets a click slam it back down. A jump
 * is queued on Initialize, on landing and on any collision, and the next Update fires it. A click
 * made more than 4 units above the ground starts a countdown. When the countdown expires, a
 * downward velocity kick is applied, and clicks are ignored until the next automatic jump. The
 * countdown length is held in a static shared by all instances, and static listeners are told at
 * the moment of the click.
 */
using UnityEngine;
using System.Collections.Generic;

// контроллер управления игроком верхом на счастливом барашке
public class Cmp_PlayerHappySheepRiderControl : Cmp_PlayerSheepRiderControl {

    /// <summary>
    /// Read fresh on every use, so changes to SheepHappy.JumpPowerPlayer apply to the next jump.
    /// The same value also scales the slam kick.
    /// </summary>
    private float HAPPY_SHEEP_JUMP { get { return SheepHappy.JumpPowerPlayer; } }

    // исходная задержка до начала проверки
    [SerializeField]
    private float happySheepHitDelayInSeconds = 0;

    /// <summary>
    /// Set to true by Initialize, LandGround and CollisionWith, and cleared by the next Update once
    /// it fires the jump.
    /// </summary>
    protected bool needJump = true;
    /// <summary>
    /// Set to true after the slam kick so further clicks are ignored, and cleared only when the
    /// next automatic jump fires.
    /// </summary>
    protected bool breakJump = false;



    protected PlayerHappySheepRider happyRider;

    /// <summary>
    /// Seconds left before an armed slam is applied. It may go slightly negative, which counts as
    /// expired.
    /// </summary>
    protected float happySheepDelayCurrent = 0;
    /// <summary>
    /// False means a slam is armed but its kick has not been applied yet.
    /// </summary>
    protected bool happySheepHitDoes = true;
    
    

    /// <summary>
    /// Holds the serialized delay of the instance whose Initialize last ran with firstInit.
    /// </summary>
    static float defaultHitDelayInSeconds = 0;
    public static float DefaultHitDelayInSeconds {
        get {
            return Cmp_PlayerHappySheepRiderControl.defaultHitDelayInSeconds;
        }
    }
    /// <summary>
    /// Every Initialize copies this value into the instance field, so a value set here takes effect
    /// only on the next Initialize.
    /// </summary>
    static float sharedHitDelayInSeconds = 0;
    public static float SharedHitDelayInSeconds {
        get {
            return Cmp_PlayerHappySheepRiderControl.sharedHitDelayInSeconds;
        }
        set {
            Cmp_PlayerHappySheepRiderControl.sharedHitDelayInSeconds = value;
        }
    }
    
    /// <summary>
    /// Static, so it is shared across instances, and entries stay until RemoveListener is called.
    /// </summary>
    static List<IListener> listeners = new List<IListener>();

    public override void Initialize(bool firstInit) {
        base.Initialize(firstInit);

        if (!Application.isPlaying) 
            { return; }

        if (firstInit) {                       
            // On the first init, both the default and the shared delay are overwritten with this
            // instance's serialized value.
            Cmp_PlayerHappySheepRiderControl.defaultHitDelayInSeconds = happySheepHitDelayInSeconds;
            Cmp_PlayerHappySheepRiderControl.sharedHitDelayInSeconds = Cmp_PlayerHappySheepRiderControl.defaultHitDelayInSeconds;

            // Becomes null if the rider is not a PlayerHappySheepRider.
            happyRider = m_playerSheepRider as PlayerHappySheepRider;           
        }

        needJump = true;
        happySheepHitDelayInSeconds = Cmp_PlayerHappySheepRiderControl.sharedHitDelayInSeconds;
    }

    public override void LandGround(){
        base.LandGround();
        needJump = true;
    }

    public override void CollisionWith(string tag, bool isJumpDown) {
        base.CollisionWith(tag, isJumpDown);
        needJump = true;
    }

    protected override void Update() {
        base.Update();
        if (needJump) {            
            // For example, with a JumpPowerPlayer of 15 and a ValuePowerTotal of 2, the rider
            // jumps with power 17.
            m_playerSheepRider.Jump(HAPPY_SHEEP_JUMP + PropertiesResolverJump.ValuePowerTotal);
            breakJump = false;
            needJump = false;
        }

        // The slam is applied only when the countdown has expired. With a delay of 0, the kick
        // lands on the frame after the click.
        if (happySheepDelayCurrent <= 0) {
            if (!happySheepHitDoes) {
                // Subtracts JumpPowerPlayer + 10 from the vertical velocity. For example, a power
                // of 15 gives -25.
                m_playerSheepRider.rigidbody.velocity += new Vector3(0, -(HAPPY_SHEEP_JUMP + 10));
                breakJump = true;
                happySheepHitDoes = true;
            }
            if (!breakJump) {
                // A click at 4 units or less above the ground does nothing.
                if (Input.GetMouseButtonDown(0)) {
                    // меньше этого порога при клике сброс и начало счета заново
                    if (m_playerSheepRider.rigidbody.position.y - Ground.GetInstance().GetHeighGround() > 4) {
                        happySheepDelayCurrent = happySheepHitDelayInSeconds;
                        happySheepHitDoes = false;

                        // Listeners hear about the slam at the click, which is delay seconds
                        // before the kick.
                        foreach (IListener l in listeners) {
                            l.OnFallDown();
                        }                        
                    }               
                }
            }          
        } else {
            happySheepDelayCurrent -= Time.deltaTime;
        }
    }


    /// <summary>
    /// Duplicates are ignored, so calling this on every Initialize is harmless.
    /// </summary>
    public static void AddListener(IListener listener) {
        if (!listeners.Contains(listener)) {
            listeners.Add(listener);
        }
    }

    public static void RemoveListener(IListener listener) {
        if (listeners.Contains(listener)) {
            listeners.Remove(listener);
        }
    }


    public interface IListener {       
        void OnFallDown();        
    }
}
