/*
 * Is driven by animation callbacks and a three-state Update. Initialize places the sheep off
 * screen and computes its path, and Play starts the idle loop. KickSolrizo, called from the revive
 * timer, plays the hit, whose attack event places the arrow on the fallen player. The end of
 * aimIdle switches Update to flying away, and KickSheep is a separate exit that swaps the sheep
 * for a DevilSheepBoom.
 */
using UnityEngine;

/// <summary>
/// Sheep that flies in toward the fallen hero, plays its hit, then flies up and deactivates itself.
/// State: ToSolrizo, then FromSolrizo after the aimIdle cycle.
/// </summary>
public class SacrificeDevilSheepAnim : PlayObject, IAnimEventListener
{
	#region Constants
	const string ANIM_IDLE_NAME = "idle";
	const string ANIM_AIM_NAME = "aim";
	const string ANIM_AIM_IDLE_NAME = "aimIdle";
	const string ANIM_HIT_NAME = "hit";
	
	const string ANIM_EVENT_SHEEP_HIT	= "attack";

	const string PERSY_DAMAGE_SOUNDS		= "Hermes/SolrizoGetDamage";
	
	const string SHEEP_SHOW_SOUND		= "Hermes/SheepShow";
	const string SHEEP_HIDE_SOUND		= "Hermes/SheepHide";
	#endregion
	
	#region Variables
	private Vector3 targetPos;
	private Vector3 startPos;
	public Vector3 finishPos;
	
	private State state;
	
	private Transform selfTransform;
	public Transform arrowTransform;
		
	[SerializeField]
	private ModelSheme devilSheepAnim;
	#endregion
	
	public float speed = 8.0f;
	
	private static SacrificeDevilSheepAnim instance;
	
	private int solrizoDamageSoundIndex;
	
	private int sheepShowSoundIndex;
	private int sheepHideSoundIndex;
	
	#region implemented abstract members of PlayObject

	public override string GetKeyName()
	{
		return "_minigame/SacrificeDevilSheep";
	}

	#endregion
	
	public static SacrificeDevilSheepAnim GetInstance()
	{
		return instance;
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	public override void Initialize(bool firstInit)
	{
		if(firstInit)
		{
			devilSheepAnim.AddCycleEvent(ANIM_IDLE_NAME, this);
			devilSheepAnim.AddCycleEvent(ANIM_HIT_NAME, this);
			devilSheepAnim.AddCycleEvent(ANIM_AIM_IDLE_NAME, this);
			devilSheepAnim.AddEvent(ANIM_EVENT_SHEEP_HIT, ANIM_HIT_NAME, this);
			
			selfTransform = transform;
			
			solrizoDamageSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(PERSY_DAMAGE_SOUNDS);
			
			sheepShowSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(SHEEP_SHOW_SOUND);
			sheepHideSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(SHEEP_HIDE_SOUND);
		}
		
		// Runs on every activation, not only the first: it clones a new arrow from the first named
		// object, mirrors the sheep in x and rebuilds the path from its current position.
		Transform arrowPrefab = devilSheepAnim.GetNamedObjects()[0];
		
		arrowTransform = ((GameObject)Instantiate(arrowPrefab.gameObject)).transform;
		arrowTransform.localScale = new Vector3(1,1,1);
		
		Vector3 ls = new Vector3(-1.15f, 1.15f, 1.15f);
		selfTransform.localScale = ls;
		
		// Path example from a position of (0,0): target (1,0), start (-13,16), finish (-3.8,6.7).
		// The sheep stops short of the target and tilts toward it.
		targetPos = selfTransform.position;
		targetPos.x += 1;
		
		startPos = targetPos;
		startPos.x -= 14;
		startPos.y += 16;
		selfTransform.position = startPos;
		
		finishPos = targetPos;
		finishPos.x -= 4.8f;
		finishPos.y += 6.7f;
		
		state = State.ToSolrizo;
		
		arrowTransform.position = new Vector3(-100, 0, 0);
	}
	
	public void Play()
	{
		devilSheepAnim.Play(ANIM_IDLE_NAME);
		
		SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.SheepShow, sheepShowSoundIndex, QueueType.NotEnqueueForce);
	}
	
	public void KickSolrizo()
	{
		devilSheepAnim.Play(ANIM_HIT_NAME);
	}
	
	public void KickSheep()
	{
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
		// The boom copies the sheep's scale, so it is mirrored the same way, and is then shifted
		// 1.5 units along its own x axis.
		DevilSheepBoom boom = (DevilSheepBoom)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/DevilSheepBoom", selfTransform.position); 
		boom.transform.localScale = selfTransform.localScale;
		boom.transform.Translate(-1.5f, 0, 0);
		boom.Play();
		
		SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.SheepHide, sheepHideSoundIndex, QueueType.NotEnqueueForce);
	}
	
	private void Update()
	{
		Vector3 pos = selfTransform.position;
		Quaternion rot = selfTransform.rotation;
		
		switch (state)
		{
		case State.ToSolrizo:
			// Each frame covers speed times deltaTime of the remaining distance, an ease-out; at
			// speed 8 and 60 fps that is about 13% per frame.
			pos += (finishPos - pos) * speed * Time.deltaTime;
			selfTransform.position = pos;
			
			Vector3 na = new Vector3(targetPos.x, pos.y, pos.z);
			
			// Vector3.Angle is unsigned and is measured between the line to the target and a
			// horizontal line at the sheep's height, so the z rotation is never positive and has
			// one more degree subtracted.
			float ang = Vector3.Angle(targetPos - pos, na - pos);
			
				rot.eulerAngles = new Vector3(0, 0, -ang - 1);
				selfTransform.rotation = rot;
			break;
		case State.Ready:
			break;			
		case State.FromSolrizo:
			// Rises 2*speed units per second while spinning 10*speed degrees per second, and
			// deactivates once above the start height.
			pos.y += 2.0f * speed * Time.deltaTime;
			selfTransform.position = pos;

			selfTransform.Rotate(new Vector3(0, 0, 10 * speed * Time.deltaTime));
			
			if (pos.y > startPos.y)
			{
				PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
			}
			break;
		}
	}
	
	private enum State
	{
		ToSolrizo,
		Ready,
		FromSolrizo
	}
	
	#region IAnimEventListener implementation
	
	private void PlayHitArrow()
	{
		if(Cmp_PlayerFallAnimationPlayer.Instance)
			Cmp_PlayerFallAnimationPlayer.Instance.PlayHitArrow();
	}
	
	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
		switch (eventName)
		{
		case ANIM_EVENT_SHEEP_HIT:
			
			// The arrow goes 1.85 left of and 0.25 below the target, 0.1 lower in z than the
			// player's model, with the sheep's rotation turned 180 degrees.
			Vector3 na = targetPos - new Vector3(1.85f, 0.25f, 0);
			PlayerFall pf = GameInfo.GetInstance().Player as PlayerFall;
			// Without a PlayerFall nothing happens; every other early exit below still calls
			// PlayHitArrow.
			if(pf == null || !pf)				return;				

			ModelSheme ms = pf.GetComponentInChildren<ModelSheme>();
			
			if (ms == null)
			{
				PlayHitArrow();
				return;
			}
			
			na.z = ms.transform.position.z - 0.1f;
			
			if (arrowTransform == null)
			{
				PlayHitArrow();
				return;
			}
			
			arrowTransform.position = na;
			arrowTransform.rotation = selfTransform.rotation;
			arrowTransform.Rotate(new Vector3(0, 0, 180));
			
			if (HermesSourcesStorage.Instance == null || SoundsPlayer.Instance == null)
			{
				PlayHitArrow();
				return;
			}
			
			SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.Hero, solrizoDamageSoundIndex, QueueType.NotEnqueueForce);
			
			PlayHitArrow();
			
			break;
		}
	}
	
	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		switch (animName)
		{
		// idle replays itself as a loop, hit chains into aimIdle, and the end of aimIdle starts
		// the fly-away.
		case ANIM_IDLE_NAME:
			devilSheepAnim.Play(ANIM_IDLE_NAME);
			break;
		case ANIM_HIT_NAME:
			devilSheepAnim.Play(ANIM_AIM_IDLE_NAME);
			break;
		case ANIM_AIM_IDLE_NAME:
			state = State.FromSolrizo;
			devilSheepAnim.Play(ANIM_IDLE_NAME);
			break;
		}
	}
	#endregion
}
