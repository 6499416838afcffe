/*
 * Pooled revival animation. Play places the jump model, plays the jump, resets several per-life
 * player systems and plays the resurrect sound. When the jump cycle completes, it spawns the
 * player at the model's position, shifts itself by (-100, 100, 0), restores the previous emotion
 * and starts the camera's revival mode. One second later it requests the sheep and returns itself
 * to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerRevivalAnimation : PlayObject, IAnimEventListener {

    [SerializeField]
    ModelSheme solrizoRevivalAnim;

    static Dictionary<string, int> ik;

    const string ANIM_NAME_SOLRIZO_JUMP = "jump";

    const string PERSY_RESURRECT = "Hero/Resurrect";

    int resurrectSoundIndex;

    public override string GetKeyName() {
        // Same key that PlayerRevival passes to CreatePlayObjectByName.
        return "_solrizo/StartRevival";
    }

    public override void Initialize(bool firstInit) {
        // Done only on first init, so the cycle listener is not added again when the pooled object
        // is reused.
        if (firstInit) {
            solrizoRevivalAnim.AddCycleEvent(ANIM_NAME_SOLRIZO_JUMP, this);
            resurrectSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(PERSY_RESURRECT);
        }
    }

    public void Play(Vector3 pos) {
        solrizoRevivalAnim.transform.position = pos;
        solrizoRevivalAnim.Play(ANIM_NAME_SOLRIZO_JUMP);
        Germes.RestoreGermesOnScreen();

        PlayerCloakLife.NewLevel();
        OutfitItem helmet = OutfitManager.GetOutfitInTypeSlot(OutfitType.HELMET, null);
        if (helmet != null)
            helmet.LevelStart();

        SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, resurrectSoundIndex, QueueType.NotEnqueueForce);
    }

    public void AnimEvent(string eventName, ModelSheme mdScheme) { }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme) {
        // Ignores cycle events from other models.
        if (mdScheme == solrizoRevivalAnim)
            switch (animName) {
                case ANIM_NAME_SOLRIZO_JUMP: {
                        StartCoroutine(WaitForSheep());

                        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/Player", solrizoRevivalAnim.transform.position, Quaternion.identity, null);
                        transform.Translate(-100, 100, 0);
                        PlayerEmotionManager.UnLockEmotion();
                        PlayerEmotionManager.ChangeEmotion(PlayerEmotionManager.GetPreviousEmotion());

                        Cmp_CameraSticker cs = (Cmp_CameraSticker) Cmp_CameraStickerBase.currentCameraSticker;
                        if (cs != null)
                            cs.InitRevival();
                    }
                    break;
            }
    }


    IEnumerator WaitForSheep() {
        yield return new WaitForSeconds(1f);
        HelmetSheep.NeedSheep();
        PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
    }
}
