/*
 * Runs a spinning sheep projectile with two sprites. Each physics step, if it is within 1 unit
 * above ground height and slower than 5, it loses 20% of its velocity, stands upright and shows
 * the fall sprite. Otherwise it shows the normal sprite.
 */
using UnityEngine;

public class SheepBullet : PlayObject
{
	private enum VisualStates
	{
		VisualState_Normal,
		VisualState_Fall,
		VisualState_Empty,
	}
	
	[SerializeField]
	private exSprite spriteNormal = null;
	[SerializeField]
	private exSprite spriteFall = null;
	
	private VisualStates visualState = VisualStates.VisualState_Empty;
	
	public override void Initialize(bool firstInit)
	{
		base.Initialize(firstInit);
		
		if (firstInit)
		{
		}
		
		rigidbody.rotation = Quaternion.identity;
		// Spin about z; Unity's angular velocity is in radians per second.
		rigidbody.angularVelocity = new Vector3(0, 0, 15);
		SetVisualStateNormal();
		spriteFall.transform.rotation = Quaternion.identity;
	}
	
	public void SetVisualStateNormal()
	{
		// The null checks leave the renderers untouched if either serialized sprite is unassigned.
		if (visualState != VisualStates.VisualState_Normal && spriteNormal != null && spriteFall != null)
		{
			spriteNormal.renderer.enabled = true;
			spriteFall.renderer.enabled = false;
		}
	}
	
	public void SetVisualStateFall()
	{
		if (visualState != VisualStates.VisualState_Fall && spriteNormal != null && spriteFall != null)
		{
			spriteNormal.renderer.enabled = false;
			spriteFall.renderer.enabled = true;
		}
	}
	
	void FixedUpdate()
	{
		Vector3 position = rigidbody.position;
		// The height test is position.y − 1 against the Ground singleton's reported height.
		if (position.y - 1 <= Ground.GetInstance().GetHeighGround())
		{
			if (rigidbody.velocity.magnitude < 5)
			{
				// Applied every physics step, so five steps leave about 0.8^5 ≈ 0.33 of the speed.
				rigidbody.velocity *= 0.8f;
				rigidbody.rotation = Quaternion.identity;
				SetVisualStateFall();
				return;
			}
		}
		SetVisualStateNormal();
	}

    public override void Deactivate()
    {
        base.Deactivate();
    }

	public override string GetKeyName()
	{
		return "_other/SheepBullet";
	}
}
