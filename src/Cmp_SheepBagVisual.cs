/*
 * Spins the sheep bag's picture without rotating its transform. Each frame the angle moves 600
 * degrees per second against the sign of horizontal velocity, and one of seven freefall frames is
 * picked by angle band. The transform is reset to identity, so the physics rotation never shows.
 * Sprite indices are looked up once and shared by all instances.
 */
using UnityEngine;

public class Cmp_SheepBagVisual : Cmp_VisualBase
{
	private static readonly string[] SPRITE_NAME = new string[]{
		"sheep_freefall_1", "sheep_freefall_2", "sheep_freefall_3", "sheep_freefall_4", "sheep_freefall_5", "sheep_freefall_6", "sheep_freefall_7"
	};

	private static bool needToFindIndices = true;
	private static int[] spriteIx = new int[SPRITE_NAME.Length];
	
	/// <summary>
	/// Runs only once per class, with the first atlas, so every bag must use the same atlas.
	/// </summary>
	private static void FindIndices(exAtlas atlas)
	{
		if (!needToFindIndices) {
			return;
		}
		
		for (int i2=0; i2<SPRITE_NAME.Length; i2++) {
			spriteIx[i2] = atlas.GetIndexByName(SPRITE_NAME[i2]);
		}
		
		needToFindIndices = false;
	}

	Rigidbody body;
	exSprite sprite;
	exAtlas spriteAtlas;
	float angle, angleSpeed;
	
	public override void Initialize (bool firstInit)
	{
		base.Initialize (firstInit);
		
		if (firstInit) {
			selfTransform = transform;
			sprite = GetComponent<exSprite>();
			body = playObject.rigidbody;
			FindIndices(spriteAtlas=sprite.atlas);
		}
		
		angle = body.rotation.DegreesFromRotation();
		angleSpeed = body.velocity.x > 0.0f ? 600f : -600f;
	}
	
	public void SetSpriteByAngle(float f)
	{
		// Uses the same band table as the corpse visual; for example 100 degrees falls in 60..112
		// and shows slot 6.
		int deadAngle = ((int)f)%360;
		if (deadAngle < 0)
			deadAngle = 360 + deadAngle;
		if (deadAngle < 60 || deadAngle > 360 - 7)
		{
			sprite.SetSprite(spriteAtlas, spriteIx[0], false);
		}
		else if (deadAngle >= 60 && deadAngle < 60 + 53)
		{
			sprite.SetSprite(spriteAtlas, spriteIx[6], false);
		}
		else if (deadAngle >= 60 + 53 && deadAngle < 60 + 53 + 42)
		{
			sprite.SetSprite(spriteAtlas, spriteIx[5], false);
		}
		else if (deadAngle >= 60 + 53 + 42 && deadAngle < 3 * 60 + 20)
		{
			sprite.SetSprite(spriteAtlas, spriteIx[4], false);
		}
		else if (deadAngle >= 3 * 60 + 20 && deadAngle < 3 * 60 + 20 + 49)
		{
			sprite.SetSprite(spriteAtlas, spriteIx[3], false);
		}
		else if (deadAngle >= 3 * 60 + 20 + 49 && deadAngle < 3 * 60 + 20 + 49 + 43)
		{
			sprite.SetSprite(spriteAtlas, spriteIx[2], false);
		}
		else
		{
			sprite.SetSprite(spriteAtlas, spriteIx[1], false);
		}
	}

	void Update()
	{
		// Mathf.Sign returns 1 for zero, so a bag with no horizontal speed keeps turning with its
		// angle decreasing.
		angle -= Mathf.Sign (body.velocity.x) * 600f * Time.deltaTime;
		SetSpriteByAngle(angle);
		selfTransform.rotation = Quaternion.identity;
	}
}
