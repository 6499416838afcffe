/*
 * Animates a sheep corpse's sprite while it tumbles and settles. Each frame it turns a spin angle
 * in the direction of horizontal travel and shows one of seven freefall frames chosen by that
 * angle. Once the body slows down, or Die is called, it waits for the spin to reach the upright
 * band, then shows the final dead frame, stops the parent body and moves the object to the Casper
 * layer. A child dust sprite copies every frame choice and fades in while StayOnGround keeps being
 * called. Atlas indices are looked up once and shared by every instance.
 */
using UnityEngine;

public class Cmp_CorpseSheepVisual : Cmp_VisualBase, ISheepCorpse
{
	private const float DUST_TIME = 0.75f;
	/// <summary>
	/// Reciprocal of DUST_TIME, so dustTime*DIV_DUST_TIME maps 0..0.75 seconds onto alpha 0..1;
	/// change both together.
	/// </summary>
	private const float DIV_DUST_TIME = 1.333333333f;
	private const int Z_NUM_MAX = 20;
	private const float Z_DELTA = 0.05f;
	/// <summary>
	/// Compared against the squared speed, so the corpse counts as stopped below a real speed of
	/// about sqrt(6) ≈ 2.45.
	/// </summary>
	private const float DEAD_MAX_SPEED = 6f;
	public const float DEAD_ANGULAR_VELOCITY = 600f;

	private static readonly string[] SPRITE_NAME = new string[] {
		"sheep_freefall_1", "sheep_freefall_2", "sheep_freefall_3", "sheep_freefall_4", "sheep_freefall_5", "sheep_freefall_6", "sheep_freefall_7", "sheep_dead"
	};
	private static readonly string[] DUST_SPRITE_NAME = new string[] {
		"sheep_freefall_dust_1", "sheep_freefall_dust_2", "sheep_freefall_dust_3", "sheep_freefall_dust_4", "sheep_freefall_dust_5", "sheep_freefall_dust_6", "sheep_freefall_dust_7", "sheep_dead_dust"
	};

	/// <summary>
	/// Indices line up with the name arrays: slots 0..6 are freefall frames and slot 7 is the dead
	/// frame, for both the body and the dust sprite.
	/// </summary>
	private static readonly int[] spriteIx = new int[SPRITE_NAME.Length];
	private static readonly int[] spriteDustIx = new int[SPRITE_NAME.Length];
	
	private static bool classInit = false;
	/// <summary>
	/// Runs only for the first instance; later instances reuse indices taken from that first atlas,
	/// so every corpse must use the same atlas.
	/// </summary>
	private static void ClassInit(exAtlas atlas)
	{
		if (classInit) {
			return;
		}
		
		classInit = true;
		for (int i2=0; i2<SPRITE_NAME.Length; i2++) {
			spriteIx[i2] = atlas.GetIndexByName(SPRITE_NAME[i2]);
			spriteDustIx[i2] = atlas.GetIndexByName(DUST_SPRITE_NAME[i2]);
		}
	}

	void InitDustSheep()
	{
		spriteDust = new GameObject().AddComponent<exSprite>();
		Transform spriteDustTransform = spriteDust.transform;
		
		Renderer renderer = spriteDustTransform.renderer;
		Vector3 pos = selfTransform.position;
		// The tiny z offset keeps the dust sprite off the exact depth of the body sprite.
		pos.z -= 0.0001f;
		spriteDustTransform.position = pos;
		
		spriteDust.scale = sprite.scale;
		spriteDust.SetSprite(atlas, spriteDustIx[0], false);
		
		renderer.castShadows = false;
		renderer.receiveShadows = false;
		
		spriteDustTransform.name = "dust";
		
		// Parenting happens after positioning, so the dust keeps its world position and then moves
		// with the corpse.
		spriteDustTransform.parent = selfTransform;
	}

	float timeToSmoke = 0.1f;
	//-------------------
	Rigidbody body, parentBody;
	bool dead = false, end = false;
	float deadAngle = 0.0f;
	bool dirRot = false;
	float dustTime = 0f;
	float deadTime = 0f;
	int layerCasper;
	exSprite sprite, spriteDust;
	exAtlas atlas;
	Color dustColor;

	public override void Initialize(bool firstInit)
	{
		base.Initialize (true); //always first
		
		if (firstInit) {
			(playObject as SheepCorpse).AddListener(this);
			
			selfTransform = transform;
			sprite = GetComponent<exSprite>();
			atlas = sprite.atlas;
			ClassInit(atlas);
			InitDustSheep();
			body = playObject.rigidbody;
			parentBody = selfTransform.parent.rigidbody;
			layerCasper = LayerMask.NameToLayer("Casper");
		}
		
		dead = false;
		end = false;
		// Alpha is reset to 1 here, but Update rewrites it from dustTime, which is zeroed below,
		// so the dust starts out invisible.
		spriteDust.color = dustColor = new Color(1, 1, 1, 1);
		
		dustTime = 0;
		deadTime = 0;
		
		dirRot = body.velocity.x < 0;
		deadAngle = body.rotation.z;
		
		// The dust stays hidden until the first LandGround call enables it.
		spriteDust.enabled = false;
		spriteDust.renderer.enabled = false;
	}
	
	/// <summary>
	/// created callback by component listener interface
	/// </summary>
	public void Created()
	{
	}
	
	/// <summary>
	/// fall callback by component listener interface
	/// </summary>
	public void Fall()
	{
	}
	
	/// <summary>
	/// die callback by component listener interface
	/// </summary>
	public void Die()
	{
		dead = true;
		// A deadTime above 0.02 makes the next Update finish at once with the dead frame, without
		// waiting for the upright angle.
		deadTime = 1f;
	}

	/// <summary>
	/// land ground callback by component listener interface
	/// </summary>	
	public void LandGround()
    {
        // The dust is enabled only on the first landing, but every landing spawns a splash.
        if (!spriteDust.enabled)
        {
            spriteDust.enabled = true;
            spriteDust.renderer.enabled = true;
        }

        EffectManager.Instance.SpawDustSplash(selfTransform.position, 0, null, true);
    }

    void SetSprite(int index)
    {
        sprite.SetSprite(atlas, spriteIx[index], false);
        spriteDust.SetSprite(atlas, spriteDustIx[index], false);
    }

	public void SetSpriteByAngle(float f)
	{
		// Truncates to int and wraps into 0..359; for example -100 gives -100 % 360 = -100, then
		// 260, which falls in 249..291 and selects frame 2.
		int deadAngle = ((int)f)%360;
		if (deadAngle < 0)
			deadAngle = 360 + deadAngle;
		// Bands: 0..59 and 354..359 give frame 0, 60..112 frame 6, 113..154 frame 5, 155..199
		// frame 4, 200..248 frame 3, 249..291 frame 2, and 292..353 fall through to frame 1.
		if (deadAngle < 60 || deadAngle > 360 - 7)
		{
			SetSprite(0);
		}
		else if (deadAngle >= 60 && deadAngle < 60 + 53)
		{
			SetSprite(6);
		}
		else if (deadAngle >= 60 + 53 && deadAngle < 60 + 53 + 42)
		{
			SetSprite(5);
		}
		else if (deadAngle >= 60 + 53 + 42 && deadAngle < 3 * 60 + 20)
		{
			SetSprite(4);
		}
		else if (deadAngle >= 3 * 60 + 20 && deadAngle < 3 * 60 + 20 + 49)
		{
			SetSprite(3);
		}
		else if (deadAngle >= 3 * 60 + 20 + 49 && deadAngle < 3 * 60 + 20 + 49 + 43)
		{
			SetSprite(2);
		}
		else
		{
			SetSprite(1);
		}
	}
	
	void Update()
	{
		dirRot = body.velocity.x < 0;
		// Turns 600 degrees per second, increasing when moving left and decreasing otherwise; the
		// direction is rechecked every frame, so the spin flips when the horizontal velocity
		// changes sign.
		deadAngle += (dirRot ? DEAD_ANGULAR_VELOCITY : -DEAD_ANGULAR_VELOCITY) * Time.deltaTime;
		if (!dead)
		{
			float sqrSpeed = body.velocity.sqrMagnitude;
			if (sqrSpeed < DEAD_MAX_SPEED )
			{
				dead = true;
			}
			SetSpriteByAngle(deadAngle);
		}
		else
		if (!end)
		{
			// This local shadows the field; the wrapped copy is used only for the band test below.
			int deadAngle = ((int)this.deadAngle)%360;
			if (deadAngle < 0)
				deadAngle = 360 + deadAngle;
			// deadTime grows only while the angle is inside the upright band, so the dead frame
			// appears after more than 0.02 s spent there, or at once after Die.
			if (deadTime > 0.02f)
			{
				end = true;
				SetSprite(7);
				// parentBody belongs to the transform's parent; zeroing it freezes the corpse
				// where it lies.
				parentBody.velocity = Vector3.zero;
				parentBody.angularVelocity = Vector3.zero;
				playObject.SetLayer(layerCasper);
			}
			else
			if ((!dirRot && (deadAngle < 60 || deadAngle > 360 - 7)) ||
				(dirRot && (deadAngle > 3 * 60 + 20 + 49 + 43)))
			{
				deadTime += Time.deltaTime;
				SetSpriteByAngle(this.deadAngle);
			}
			else
			{
				SetSpriteByAngle(this.deadAngle);
			}
		}
		// StayOnGround caps dustTime at 0.75, so alpha stays within 0..1; for example dustTime
		// 0.375 gives alpha 0.5.
		dustColor.a = dustTime*DIV_DUST_TIME;
		spriteDust.color = dustColor;
		
		// Rotation is forced back to identity, so the tumble shows only through frame choice,
		// never through the transform.
		selfTransform.rotation = Quaternion.identity;
	}

	public void StayOnGround()
    {
        // Called every frame while the corpse touches the ground, so dustTime measures ground
        // contact time.
        dustTime += Time.deltaTime;

        timeToSmoke -= Time.deltaTime;
        // The puff needs |vx| above about 0.1, so that vx*5 does not round to 0, and comes at most
        // once every 0.2 s.
        if (Mathf.RoundToInt(body.velocity.x * 5) != 0 && timeToSmoke <= 0)
        {
            timeToSmoke = 0.20f;
            EffectManager.Instance.SpawnSheepDust(selfTransform.position.x, body.velocity.x);
        }

        if (dustTime > DUST_TIME)
        {
            dustTime = DUST_TIME;
        }
    }
}
