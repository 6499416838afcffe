/*
 * Keeps the rider's face in its bull look. Emotion conditions are turned off. StartFly plays the
 * bull face and eyes unless an emotion is locked, both when the ride starts and when a previous
 * emotion state is restored.
 */
using UnityEngine;

public class Cmp_PlayerBullRiderHead : Cmp_PlayerHeadModel,IPlayerBullRider {
	
	protected const string HEAD_ANIM_BULL = "onBull";
	
	[SerializeField]
	private PlayerBullRider bullRider;
	
	public override void Initialize (bool firstInit) {
		
		EmotionConditionsEnable(false);	
		
		if(!PlayerEmotionManager.IsEmotionLocked)
			AnimateEmotion(PlayerEmotions.ONBULL);
		
		base.Initialize (firstInit);
		if(firstInit) {
			bullRider.AddListener(this);
		}
	}

	// Метод в котором начинается полет если сейчас что то играет то не играть
	public void StartFly() {	
		if(PlayerEmotionManager.IsEmotionLocked)
			return;

		mHead.PlayFace(HEAD_ANIM_BULL);
		mHead.PlayEyes(HEAD_ANIM_BULL);
	}
	
	protected override void PlayPrevEmotionState ()
	{
		base.PlayPrevEmotionState ();
		
		EmotionConditionsEnable(false);
		
		StartFly();
	}	
}
