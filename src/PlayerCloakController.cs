/*
 * Spawns a pursuing cloak pickup in survival levels after the player has lost the cloak. Level and
 * player events from MainThread reset the countdown; LateUpdate picks a random wait while the
 * cloak is missing, counts it down only during the battle, and on expiry creates or reuses a
 * Cmp_BonusCloak in PURSUIT state.
 */
using UnityEngine;

public class PlayerCloakController : MonoBehaviour, IMainThread {
	
	[SerializeField] float timeWaitA = 10f;
	[SerializeField] float timeWaitB = 40f;
	float time;
	
	Cmp_BonusCloak bonusCloak;
	
	bool isSurvival;

	void Awake() {
		MainThread.GetInstance().AddListener(this);
		// Disabled until LevelStart, so LateUpdate does nothing before a level begins.
		enabled = false;
	}
	
	
	void LateUpdate(){
		if(!isSurvival)
			return;
		if(bonusCloak == null || !bonusCloak.gameObject.active){
			if(time <= 0){
				if(PlayerCloakLife.CloakLost){
					// Example: with ValueViewCloakSpeedTotal 0.25, timeB is 40 - 10 = 30 and the
					// wait is drawn from 10 to 30; a timeB below timeWaitA is raised to it.
					float timeB = timeWaitB - timeWaitB * PropertiesResolverLevitation.ValueViewCloakSpeedTotal;
					time = Random.Range(timeWaitA, timeB < timeWaitA? timeWaitA : timeB);
				}
				else
					bonusCloak = null;
			}
			else{
				// The battle plays from its start (the events after the intro's Fight) until its Final.
				if(Cmp_BattleGermesGame.Instance != null && Cmp_BattleGermesGame.Instance.curState > Cmp_BattleGermesGame.BattleEvent.Fight && Cmp_BattleGermesGame.Instance.curState < Cmp_BattleGermesGame.BattleEvent.Final){
					time -= Time.deltaTime;
					if(time <= 0){
						if(PlayerCloakLife.CloakLost){
							bonusCloak = (Cmp_BonusCloak)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/bonusCloak", Vector3.zero, Quaternion.identity, null);
							bonusCloak.SetState(Cmp_BonusCloak.CloakState.PURSUIT);
						}
						else{
							bonusCloak = (Cmp_BonusCloak)FindObjectOfType(typeof(Cmp_BonusCloak));
							if(bonusCloak != null){
								bonusCloak.SetState(Cmp_BonusCloak.CloakState.PURSUIT);
							}
						}
					}
				}
			}
		}
		
	
	}
	
	public void LevelStart() {
		time = 0f;
		enabled = true;
		bonusCloak = null;
		isSurvival = LevelController.IsSurvival;
	}
	
	public void LevelEnd() {
		time = 0f;
	}
	
	public void PlayerDeath() {	
		time = 0f;
	}
	public void PlayerFinish() {
		time = 0f;
	}

	public void PlayerDeathStart(){
		time = 0f;
	}

}
