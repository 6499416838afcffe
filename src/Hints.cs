/*
 * Shows a chosen set of hint graphics and hides the rest. A switch maps each LevelPackHints value
 * to one inspector-assigned GameObject, and showing works by toggling the exSprite renderers under
 * that object, never by activating or deactivating objects. Show always clears first through Hide,
 * so each call replaces the previous set instead of adding to it. A static instance set in Awake
 * gives other code access.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hints : MonoBehaviour {
	[SerializeField] GameObject RunnerDeath;
	[SerializeField] GameObject RunnerJump;
	[SerializeField] GameObject BarrierDeath;
	[SerializeField] GameObject BarrierJump;
	[SerializeField] GameObject BarrierLevitation;
	[SerializeField] GameObject SheepDeath;
	[SerializeField] GameObject SheepDust;
	[SerializeField] GameObject SheepRide;
	[SerializeField] GameObject PowerlifterDeath;
	[SerializeField] GameObject PowerlifterJump;
	[SerializeField] GameObject PullersDeath;
	[SerializeField] GameObject PullersJumpCenter;
	[SerializeField] GameObject PullersJumpSide;
	[SerializeField] GameObject PullersMegacoin;
    [SerializeField] GameObject CowthrowerDeath;
    [SerializeField] GameObject CowthrowerJump;
    [SerializeField] GameObject CowthrowerFly;
	
	
	/// <summary>
	/// Assigned in Awake. If several Hints components wake, the last one replaces the others, and
	/// it stays null before any has woken.
	/// </summary>
	static Hints instance;
	
	public static Hints Instance {
		get {
			return instance;
		}
	}
	
	void Awake() {
		instance = this;
	}
	
	public void Show(LevelPackHints[] hints) {
		Hide();
		if(hints == null) {
			return;
		}
		if(hints.Length == 0) {
			return;
		}
		List<GameObject> showHints = new List<GameObject>();
		
		// Duplicate values in the array map to the same GameObject and only enable its sprites
		// again.
		foreach(LevelPackHints hint in hints) {
			showHints.Add(Hint(hint));
		}
		
		foreach(GameObject hint in showHints) {
			// Values with no case in Hint come back as null and are skipped here, as are fields
			// left unassigned in the inspector.
			if(hint != null) {
				foreach(exSprite sprite in hint.transform.GetComponentsInChildren<exSprite>()) {
					sprite.enabled = true;
				}
			}
		}
	}
	
	public void Hide() {
		// Only renderers are switched off. Any hint whose sprites are not under this component is
		// not reached by this loop.
		foreach(exSprite sprite in GetComponentsInChildren<exSprite>()) {
			sprite.enabled = false;
		}
	}
	
	GameObject Hint(LevelPackHints hint) {
		switch(hint) {
		case LevelPackHints.RunnerDeath:
			return RunnerDeath;
		case LevelPackHints.RunnerJump:
			return RunnerJump;
		case LevelPackHints.BarrierDeath:
			return BarrierDeath;
		case LevelPackHints.BarrierJump:
			return BarrierJump;
		case LevelPackHints.BarrierLevitation:
			return BarrierLevitation;
		case LevelPackHints.SheepDeath:
			return SheepDeath;
		case LevelPackHints.SheepDust:
			return SheepDust;
		case LevelPackHints.SheepRide:
			return SheepRide;
		case LevelPackHints.PowerlifterDeath:
			return PowerlifterDeath;
		case LevelPackHints.PowerlifterJump:
			return PowerlifterJump;
		case LevelPackHints.PullersDeath:
			return PullersDeath;
		case LevelPackHints.PullersJumpCenter:
			return PullersJumpCenter;
		case LevelPackHints.PullersJumpSide:
			return PullersJumpSide;
		case LevelPackHints.PullersMegacoin:
			return PullersMegacoin;
        case LevelPackHints.CowthrowerDeath:
            return CowthrowerDeath;
        case LevelPackHints.CowthrowerJump:
            return CowthrowerJump;
        case LevelPackHints.CowthrowerFly:
            return CowthrowerFly;
		}
		return null;
	}
}
