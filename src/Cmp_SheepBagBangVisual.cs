/*
 * Plays the bag-bang animation: frame 0 on StartFall and a full run from the start on LandGround.
 */
using UnityEngine;

public class Cmp_SheepBagBangVisual : Cmp_VisualBase, ISheepBagBang 
{
	const string ANIMATION_NAME = "anim_sheep_bang_bag";
	exSpriteAnimation spriteAnim;
	SheepBagBang sheepBagBang;

	public override void Initialize(bool firstInit)
    {
        base.Initialize (firstInit);
		if (firstInit) {
			selfTransform = transform;
			spriteAnim = GetComponent<exSpriteAnimation>();
			sheepBagBang = playObject as SheepBagBang;
		}
		// Registered again on every Initialize because SheepBagBang.Initialize clears its listener
		// list.
		sheepBagBang.AddListener (this);
	}

	public void StartFall()
	{
		spriteAnim.SetFrame (ANIMATION_NAME, 0);
	}

	public void LandGround()
	{
		// Resetting to frame 0 after Play makes the animation start from its first frame.
		spriteAnim.Play (ANIMATION_NAME);
		spriteAnim.SetFrame (ANIMATION_NAME, 0);
	}
}
