/*
 * Cycles a button's exSprite through a fixed list of atlas frames while that sprite component is
 * enabled, so Animate both reports and toggles the animation. Awake caches the sprite. Update adds
 * scaled time and steps through two parallel arrays, one of frame names and one of hold times,
 * wrapping back to the first frame after the last.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour
{
    #region ClassMethods
    private void Awake()
    {
        this.anim = this.GetComponent<exSprite>();
    }

    private void Update()
    {
        if (this.anim.enabled)
        {
            // When Time.timeScale is 0, deltaTime is also 0, so fixedDeltaTime keeps the animation
            // running during a pause. Speed 4 divides every hold time, so 0.167 lasts about 0.042
            // s.
            this.animTime += ((Time.timeScale != 0.0f) ? Time.deltaTime : Time.fixedDeltaTime) * this.speed;

            // Если время проигрывания превысило время проигрывания данного спрайта,
            // то переключаем на следующий.
            if (this.animTime >= this.animSpritesTime[this.index])
            {
                // The hold time checked belongs to the frame currently shown. Any overshoot past
                // it is dropped when animTime resets to 0.
                ++this.index;
                if (this.index == animSpritesTime.Length)
                {
                    this.index = 0;
                }

                // Frames are looked up by name in the sprite's own atlas. ForceUpdateMesh rebuilds
                // the shared mesh so the new frame appears at once.
                this.anim.SetSprite(this.anim.atlas, this.anim.atlas.GetIndexByName(this.animSpritesName[this.index]));
                anim.ForceUpdateMesh(anim.GetComponent<MeshFilter>().sharedMesh);

                this.animTime = 0.0f;
            }
        }
    }

    #endregion

    #region ClassProperties
    public bool Animate
    {
        get
        {
            return this.anim.enabled;
        }
        set
        {
            // The setter can run before Awake, so it fetches the sprite itself. If there is no
            // exSprite, it does nothing.
            if (this.anim == null)
            {
                this.anim = this.transform.GetComponent<exSprite>();
            }

            if (this.anim != null)
            {
                this.anim.enabled = value;
            }
        }
    }

    #endregion

    #region InnerLogic
    private string[] animSpritesName = new string[] {   "button_animation_1", "button_animation_2", "button_animation_3", 
                                                        "button_animation_4", "button_animation_5", "a0pixel",  "button_animation_5", 
                                                        "button_animation_4", "button_animation_3", "button_animation_2",
                                                        "button_animation_1", "a0pixel"};
    /// <summary>
    /// Holds one time per entry of animSpritesName, in the same order and length. A full cycle sums
    /// to 18.253, about 4.6 s at speed 4, most of it the final 16.0.
    /// </summary>
    private float[] animSpritesTime = new float[] {   0.167f, 0.167f, 0.167f, 
                                                        0.167f, 0.167f, 0.583f, 0.167f,
                                                        0.167f, 0.167f, 0.167f, 
                                                        0.167f, 16.0f};
    private float speed = 4.0f;

    private float animTime = 0.0f;
    private int index = 0;

    private exSprite anim;
    #endregion
}
