/*
 * One-shot smoke puff: Play lowers the given point's z by 0.15, moves the smoke there and starts
 * the idle animation, and the end of the first idle cycle hands the object to PlayObjectStorage
 * for deactivation.
 */
using UnityEngine;

public class RevivalSmokeAnim : PlayObject, IAnimEventListener
{
	const string ANIM_NAME_SMOKE = "idle";
	
	public override string GetKeyName()
	{
		return "revivalSmoke";
	}
	
	[SerializeField]
	private ModelSheme smokeAnim;
	
	public override void Initialize(bool firstInit)
	{
		if(firstInit)
		{						
			smokeAnim.AddCycleEvent(ANIM_NAME_SMOKE, this);
		}
	}
	
	public void Play(Vector3 pos)
	{
		pos.z -= 0.15f;
		smokeAnim.transform.position = pos;
		
		smokeAnim.Play(ANIM_NAME_SMOKE);
	}
	
	#region IAnimEventListener implementation
	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
	}
	
	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		if (mdScheme == smokeAnim)
		{
			switch (animName)
			{
			case ANIM_NAME_SMOKE:
				PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
				break;
			}
		}
	}
	#endregion
}
