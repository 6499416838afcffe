/*
 * Keeps a bull running ahead of the player by storing its x offset from the player and growing
 * that offset at SPEED units per second in LateUpdate. Play fans a Fly call out to every
 * registered IBull listener. Initialize re-measures the offset and turns collision with the player
 * layer back on, which IgnorPlayer turns off. SetPowerUpAnimation makes LateUpdate shrink the
 * offset to zero over the given time and then return the bull to storage.
 */
using UnityEngine;

public class Bull : PlayObject
{
	private const float SPEED = 15f;
	
	public const float FLY_HEIGHT = 5;
	
	float localX;
	
	float startX;
	int layerBull;
	
	PlayerVelocityInfo velocityInfo;
	PlayObjectStorage storage;
	GameInfo gameInfo;
	
	Transform self;
	
	System.Collections.Generic.List<IBull> m_listeners = new System.Collections.Generic.List<IBull>();
	
	bool powerUpAnimation;
	float powerUpAnimationTime;
	/// <summary>
	/// Reciprocal of the animation time, so that each frame multiplies instead of divides.
	/// </summary>
	float one_div_powerUpAnimationTime;
	float powerUpTime;

	public override string GetKeyName()
	{
		return "_other/Bull";
	}
	
	public void SetPowerUpAnimation(float animationTime)
	{
		collider.enabled = false;
		powerUpAnimationTime = animationTime;
		one_div_powerUpAnimationTime = 1 / powerUpAnimationTime;
		powerUpTime = 0;
		powerUpAnimation = true;
		// Freezes the current offset as the start of the shrink.
		startX = localX;
		
	}

	public override void Initialize(bool firstInit)
	{
		if(firstInit)
		{
			layerBull = LayerMask.NameToLayer("_other/Bull");
			gameInfo = GameInfo.GetInstance();
			self = PlayTransform;
			velocityInfo = PlayerVelocityInfo.Instance;
			storage = PlayObjectStorage.GetInstance();
		}
		SetLayer(layerBull);
		
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_other/Bull"),LayerMask.NameToLayer("_solrizo/Player"), false);
		
		// The offset is taken from the spawn position on each activation, so a reused bull keeps
		// no old offset.
		localX = self.position.x - gameInfo.Player.PlayTransform.position.x;		
		collider.enabled = true;
		powerUpAnimation = false;
		
	}
	
	public void IgnorPlayer()
	{
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_other/Bull"),LayerMask.NameToLayer("_solrizo/Player"), true);
	}
	
	
	public override void Play()
	{
		// Only the listeners react; no velocity is applied here.
		Fly(velocityInfo.GetVelocity()+SPEED,0);
	}
	
	public void Fly(float speedX, float speedY)
	{
		
		for(int index = 0; index < m_listeners.Count; index++)
		{
			m_listeners[index].Fly();
		}
	}
	
	public void Hide()
	{
		// Hide records a dead bull, but the power-up path in LateUpdate returns the bull to
		// storage without counting it.
		gameInfo.AddDeadBull();
		storage.DeactivatePlayObject(this);
	}
	
	public void AddListener(IBull listener)
	{
		m_listeners.Add(listener);
	}
	
	void LateUpdate()
	{	
		Vector3 pos = self.position;
		Vector3 posPlr = gameInfo.Player.PlayTransform.position;
		
		if(!powerUpAnimation)
		{
			// At 60 fps the offset grows by 15/60 = 0.25 per frame.
			localX += SPEED * Time.deltaTime;
			pos.x = posPlr.x + localX;
		}else
		{
			// With startX 10 and a 2 second animation, the bull sits 5 units ahead of the player
			// at 1 second.
			pos.x = posPlr.x + startX * (1 - powerUpTime * one_div_powerUpAnimationTime);
			// The exact match is reached because Mathf.Min clamps the time below. The last frame
			// places the bull on the player, and the next frame deactivates it.
			if(powerUpTime == powerUpAnimationTime)
			{
				storage.DeactivatePlayObject(this);
				return;
			}
			powerUpTime = Mathf.Min(powerUpAnimationTime,powerUpTime + Time.deltaTime);
		}
		
		self.position = pos;
	}
}
