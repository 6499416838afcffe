/*
 * Slides a fallen bull forward with a speed that decays by DRAG each frame. It starts falling
 * under gravity once a downward raycast hits something tagged "Hole", and it keeps dust effects
 * under its feet. Initialize resets the fall state and spawns a dust splash. On reuse, Initialize
 * also plays the landing sound. SetSpeed must come after Initialize, which resets startSpeed to 1.
 * Every DUST_PERIOD a dust cloud is spawned, sized by the ratio of current speed to start speed.
 * LockXPos stops horizontal movement.
 */
using UnityEngine;

public class BullFalled : PlayObject
{
	private const string SOUNDS_BULL_LAND = "Objects/Bull/Landing";
	
	/// <summary>
	/// -2 means the folder index has not been looked up yet. The field is static, so the lookup is
	/// shared by all instances.
	/// </summary>
	private static int soundBullLand = -2;
	
	const float DUST_PERIOD = 0.1f;// период вспышки
	const float DRAG = .98f;// сопротивление воздуха на скорость
	
	float speed;// скорость
	
	float startSpeed;// начальная скорость
	
	float inverseStartSpeed;//  1/startSpeed
	
	float time;
	
	Transform selfTransform;// трансформ
	
	Transform[] dust;// облако пыди при беге
	
	AudioSource source;// источник звука
	
	public bool LockXPos{ get; set; }
	
	static int layerShadow;
	
	public override string GetKeyName() 
	{
		return "_other/BullFalled";
	}
	
	SoundsPlayer player;
	
	PlayObjectStorage storage;
	
	
	public override void Initialize(bool firstInit)
	{
		if(firstInit)
		{
			layerShadow = LayerMask.NameToLayer("Shadow");
			selfTransform = PlayTransform;
			
			player = SoundsPlayer.Instance;
			if(soundBullLand == -2)
				soundBullLand = player.GetFoldexIndex(SOUNDS_BULL_LAND);
				
			if((source = GetComponent<AudioSource>())==null)
				source = gameObject.AddComponent<AudioSource>();

			storage = PlayObjectStorage.GetInstance();
		}else
		{
			// Plays only on reuse, not on the first initialization.
			player.PlayFolder(source, soundBullLand, QueueType.NotEnqueueForce);
		}
		
		SetLayer(layerShadow);
		
		inHole = false;
		velY = 0;
		
		startSpeed = 1;
		inverseStartSpeed = 1/startSpeed;
		
		// Спавн пыли под ногами
		Vector3 v = selfTransform.position;
		v.x += .5f;
		v.y -= .75f;
		dust = EffectManager.Instance.SpawDustSplash(v,.018f,null,true);
		
		// Starting at the period makes the first Update spawn a cloud at once.
		time = DUST_PERIOD;		
	}
	
	public void SetSpeed(float speed)
	{
		this.speed = speed;
		startSpeed = speed;
		inverseStartSpeed = 1/startSpeed;
	}
	
	public void Hide()
	{
		storage.DeactivatePlayObject(this);
	}
	
	bool inHole;
	float velY;

	void Update()
	{
	
		if(LockXPos)
			speed = 0;
		else
			speed = DRAG * speed;
		
		// The raycast reaches only 20 units down. Once set, inHole stays true until the next
		// Initialize.
		if(!inHole)
		{
			RaycastHit hit;
			if(Physics.Raycast(selfTransform.position, new Vector3(0,-1,0),out hit,20))
			{
				if(hit.transform.CompareTag("Hole"))
					inHole = true;
			}
		}
		
		if(inHole)
		{
			velY += Physics.gravity.y *Time.deltaTime;
		}
		
		selfTransform.position += new Vector3(speed * Time.deltaTime,velY * Time.deltaTime,0);

		if((time+=Time.deltaTime) >= DUST_PERIOD)
		{
			time = 0;
			
			
			// k is 1.5 at the start speed and drops as speed decays. At half speed it is 0.75.
			float k = speed * inverseStartSpeed * 1.5f;
			
			Vector3 v = selfTransform.position;
			// At k 1.5 the offset is 1.4 + 0.25 × (−0.5) = 1.275. Slower bulls push the cloud
			// lower.
			v.y -= 1.4f + (.25f * (1f-k));
			if(!LockXPos)v.x -=.5f;
			
			// Спавн пыли под ногами
			Transform fx = EffectManager.Instance.SpawDustCloud(v,.006f * k, null);
			
			// This z is applied only when the spawned cloud is repositioned below; the spawn call
			// itself gets the bull's z.
			v.z=11;
			
			if(fx!=null)
			{
				fx.transform.position = v;
				fx.transform.rotation = Quaternion.identity;
			}
		}
		
		
		// Moves both splash transforms along with the bull and keeps each one's own depth.
		if(dust!=null && dust.Length > 1 && dust[0] != null && dust[1] != null)
		{
			Vector3 v = selfTransform.position;
			v.y -= .75f;
			if(!LockXPos)v.x +=.5f;
			v.z = dust[0].position.z;
			dust[0].position = v;
			v.z = dust[1].position.z;
			dust[1].position = v;
		}
	}
}
