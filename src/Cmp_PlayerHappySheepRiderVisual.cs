/// <summary>
/// Plays body clips for the happy sheep rider. "jump" plays on run start and on each jump, "down"
/// plays once when the rider starts to fall, and "bam" plays when the control announces a slam.
/// bodyFallDown is cleared by each jump and set by a fall or a slam, so "down" never plays over
/// "bam". The visual registers with the control on every Initialize and unregisters on Deactivate.
/// </summary>
public class Cmp_PlayerHappySheepRiderVisual : Cmp_PlayerSheepRiderVisual, Cmp_PlayerHappySheepRiderControl.IListener {
    
    private const string ANIMATION_BODY_HAPPY_JUMP = "jump";
    private const string ANIMATION_BODY_HAPPY_DOWN = "down";
    private const string ANIMATION_BODY_HAPPY_HIT = "bam";
	
	/// <summary>
	/// True once a fall or slam clip has played since the last jump or run, which blocks a second
	/// "down".
	/// </summary>
	protected bool bodyFallDown;


    public override void Initialize(bool firstInit) {
        base.Initialize(firstInit);

		if(!UnityEngine.Application.isPlaying)
		{ return; }
        
        if (firstInit) {}

        Cmp_PlayerHappySheepRiderControl.AddListener(this);
        bodyFallDown = false;
    }

    public override void Deactivate() {
        base.Deactivate();
        Cmp_PlayerHappySheepRiderControl.RemoveListener(this);
    }
    
    public void OnFallDown() {
        bodyFallDown = true;
        m_modelBody.PlayIfAnimationExist(ANIMATION_BODY_HAPPY_HIT);
    }

    protected override void OnRun() {
        base.OnRun();
        m_modelBody.PlayIfAnimationExist(ANIMATION_BODY_HAPPY_JUMP);
        bodyFallDown = false;
    }

    public override void Jump() {
        base.Jump();
        m_modelBody.PlayIfAnimationExist(ANIMATION_BODY_HAPPY_JUMP);        
        bodyFallDown = false;
    }

    protected override void Update() {
        base.Update();
        if(!UnityEngine.Application.isPlaying)
		{ return; }
        if (!bodyFallDown) {
            // Any negative vertical velocity counts as falling, so "down" starts at the top of the
            // arc.
            if (m_playerSheepRider.rigidbody.velocity.y < 0) {
                m_modelBody.PlayIfAnimationExist(ANIMATION_BODY_HAPPY_DOWN);            
                bodyFallDown = true;
            }
        }

    }

}
