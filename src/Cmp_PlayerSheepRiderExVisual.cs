/*
 * Picks body clips for the regular rider from a landing combo. Each jump-down collision raises
 * comboCount and plays its clip, and starting a run resets it to 0. Once a combo exists, jumps
 * replay the combo clip instead of a random jump clip. The chosen mode is written to the static
 * Cmp_PlayerSheepRiderVisual.JumpState. Initialize also registers the unique-jump event on the
 * "Jump2" clip.
 */
using UnityEngine;
// визуал барашка с игроком верхом
public class Cmp_PlayerSheepRiderExVisual : Cmp_PlayerSheepRiderVisual {
	
    protected const string ANIMATION_BODY_RUN = "Run";

	protected const string ANIMATION_BODY_JUMP = "Jump";
	protected const string ANIMATION_BODY_JUMP_PICK = "JumpPick";
	protected const string ANIMATION_BODY_IN_SERF = "inSerf";
	protected const string ANIMATION_BODY_SERF = "Serf";
	protected const string ANIMATION_BODY_YAHOO = "Yahoo";

    protected const int COMBO_FOR_SERF = 3;
    protected const int COMBO_FOR_YAHOO = 10;
    /// <summary>
    /// Landings since the last run start. Yahoo sets it back to COMBO_FOR_SERF.
    /// </summary>
    protected int comboCount = 0;
	
	public override void Initialize(bool firstInit) {
		base.Initialize(firstInit);
 		
		// Add jump
		m_modelBody.AddEvent(Cmp_PlayerSheepRiderVisual.ANIMATION_EVENT_UNIQUE_JUMP, ANIMATION_BODY_JUMP + 2, this);
 	}
 	
    protected override void OnRun() {
        base.OnRun();
        // The int Random.Range returns 0 or 1, so the clip is "Run1" or "Run2".
        m_modelBody.PlayIfAnimationExist(ANIMATION_BODY_RUN + (UnityEngine.Random.Range(0, 2) + 1));
        comboCount = 0;
        Cmp_PlayerSheepRiderVisual.JumpState = Cmp_PlayerSheepRiderVisual.JumpStates.Normal;
    }

    protected void ExtraJump() {
        // Counts 1 and 2 play JumpPick, 3 plays inSerf, 4 through 9 play Serf, and 10 plays Yahoo
        // and drops back to 3. After that, Yahoo returns every seventh landing.
        if (comboCount == COMBO_FOR_SERF) {
            m_modelBody.Play(ANIMATION_BODY_IN_SERF);
            Cmp_PlayerSheepRiderVisual.JumpState = Cmp_PlayerSheepRiderVisual.JumpStates.Serf;
        } else if (comboCount == COMBO_FOR_YAHOO) {                        
            m_modelBody.Play(ANIMATION_BODY_YAHOO);
            Cmp_PlayerSheepRiderVisual.JumpState = Cmp_PlayerSheepRiderVisual.JumpStates.Yahoo;
            comboCount = COMBO_FOR_SERF;
        } else if (comboCount > COMBO_FOR_SERF) {
            m_modelBody.Play(ANIMATION_BODY_SERF);
            Cmp_PlayerSheepRiderVisual.JumpState = Cmp_PlayerSheepRiderVisual.JumpStates.Serf;
        } else {
            m_modelBody.Play(ANIMATION_BODY_JUMP_PICK);
            Cmp_PlayerSheepRiderVisual.JumpState = Cmp_PlayerSheepRiderVisual.JumpStates.Normal;         
        }        
    }

    public override void Jump() {       
        base.Jump();
        // During a combo, the current clip is stopped and the combo clip replays.
        if (comboCount > 0) {
            m_modelBody.CurAnimStop();
            ExtraJump();
            return;
        }

        int i = UnityEngine.Random.Range(0, 2) + 1;
        m_modelBody.PlayIfAnimationExist(ANIMATION_BODY_JUMP + i);
        // Counts consecutive "Jump2" picks. A "Jump1" pick or a jump-down landing resets the
        // count.
        if (i == 2) {
            countUniqueJumpForSay++;
        } else {
            countUniqueJumpForSay = 0;
        }
    }
	
    public override void CollisionWith(string tag, bool isJumpDown) {
        if (isJumpDown) {
            // Rotation is reset and the combo advances before base handling.
            transform.rotation = Quaternion.identity;
            countUniqueJumpForSay = 0;
            comboCount++;
            ExtraJump();        
        }
        base.CollisionWith(tag, isJumpDown);
    }
}
