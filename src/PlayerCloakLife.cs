/*
 * Keeps the player's cloak state in static fields that persist across levels: KillCloak takes the
 * cloak away as one life and NewCloak restores it, with sounds, titles and progress updates. Sound
 * folder indexes are looked up lazily, with -2 meaning not yet resolved.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlayerCloakLife {
	
	static int replicCloakLost = -2;
	const string REPLIC_CLOAK_LOST = "Hero/FallNoDeath";
	
	static int soundCloakLost = -2;
	const string SOUND_CLOAK_LOST = "Objects/Cloak/Lost";
	const string SOUND_CLOAK = "Objects/Cloak";
	
	static bool life = true;
	static bool canShowLostCloak = false;
	
	static List<GameObject> cloaks = new List<GameObject>();
	
	public static double preNoCapeTime;
	
	public static void AddCloakGameObject(GameObject go){
		if(!cloaks.Contains(go)){
			cloaks.Add(go);
		}
	}
	
	public static void NewLevel() {
		life = true;
		canShowLostCloak = false;
	}
	
	/// <summary>
	/// Returns true only when a cloak was actually worn, which Die treats as a spent life; the lost
	/// sound plays only then, but the spoken line plays on every call with playSound. A dropped
	/// cloak pickup in LOSS state is spawned at the player.
	/// </summary>
	public static bool KillCloak(bool playSound = true){
		preNoCapeTime = TimeCounter.Instance.NoCapeTime;
		if(!CloakLost){
			if(soundCloakLost == -2) {
				soundCloakLost = SoundsManager.Instance.GetFolderIndex(SOUND_CLOAK_LOST);
			}
			if(playSound){
				SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCloak, soundCloakLost, QueueType.NotEnqueueForce);
			}
		}
		
		bool isAlive = life;
		life = false;
		
		if(replicCloakLost == -2) {
			replicCloakLost = SoundsManager.Instance.GetFolderIndex(REPLIC_CLOAK_LOST);
		}
		if(playSound){
			SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceSay, replicCloakLost, QueueType.NotEnqueueForce);
		}
		
		if(isAlive) {
			PlayObject player = GameInfo.GetInstance().Player;
			if(player != null) {
				Cmp_BonusCloak cloak = (Cmp_BonusCloak)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/bonusCloak", player.PlayTransform.position, Quaternion.identity, null);
				cloak.SetState(Cmp_BonusCloak.CloakState.LOSS);
			}
		}
		return isAlive;
	}

	public static void NewCloak() {
		// Pickups less than 3 after the NoCapeTime recorded by the last KillCloak are ignored.
		if(TimeCounter.Instance.NoCapeTime - preNoCapeTime < 3){
			return;
		}
		if(PlayerCloakLife.CloakLost){
			life = true;
			canShowLostCloak = false;
			SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, 
				"Hero/BonusTake", QueueType.NotEnqueue);
			SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCloak, 
				SOUND_CLOAK, QueueType.NotEnqueueForce);
			TittleInfo[] infos = new TittleInfo[1];
			infos[0] = new TittleInfo("获得披风!", -1.5f, 1f);
			TittleManager.Instance.ShowText( infos, TittlePos.LeftTop);
			ObjectiveController.Instance.ChangeProgressByGroup("Cloak", 1, false);
			// Each pickup adds 100/30 (about 3.33), so 30 pickups reach 100.
			AchievementsListener.AddProgress("ACHIEVEMENT_ID_CLOAK" , 100.0/30);
			foreach(GameObject go in cloaks){
				// Only registered cloak objects that are hidden and whose parent is active are
				// shown again; destroyed entries are skipped.
				if(go != null && !go.active && go.transform.parent.gameObject.active){
					go.active = true;
				}
			}
			PlayObject player = GameInfo.GetInstance().Player;
			if(player != null){
				player.SetInvulnerableTime(Player.INVULNERABLE_TIME);
			}
			GameInfo.GetInstance().CapeCollectCount++;
		}
	}

	public static bool CloakLost{
		get{
			return !life;
		}
	}
	
	public static bool CanShowLostCloak {
		get { return canShowLostCloak; }
		set { canShowLostCloak = value; }
	}
}
