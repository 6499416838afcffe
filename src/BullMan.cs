/*
 * An obstacle bull-man that can be killed or made angry, and both put it into a dead state:
 * default layer and kinematic body. Die tells the IBullMan listeners only on its first call.
 * MakeAngry tells them on every call. MakeAngry also spawns "_other/BullTimer" at most once per
 * BULL_TIME_DELAY seconds across all instances, using a static timestamp, and parents it to the
 * camera. IsUpSide tests a y value against a height inside the capsule.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BullMan : PlayObject 
{
	private const float BULL_TIME_DELAY = 4;
	
	/// <summary>
	/// Starting at minus the delay lets the first angry bull-man spawn a timer right away.
	/// </summary>
	static float lastBullTime = - BULL_TIME_DELAY;
	
	bool dead;// мертв?
	
	PlayObjectStorage storage;
	
	Transform self;
	Transform camTransform;// трансформ камеры
	
	Rigidbody body;// рид ригитбоди
	
	int layer_bullMan;// слой быка
	int layer_default;// слой дефолтный
	float timerY;
	
	float capsuleCenterY;
	float capsuleHeightHalf;
    		
	[SerializeField]
	float splitLine = .5f;
	
	Camera cam;
		
	Vector3 scr;
	
	List<IBullMan> listeners = new List<IBullMan>();


	public override string GetKeyName()
	{
		return "_obstacles/BullMan";
	}
	
	public override void Initialize(bool firstInit)
	{
		if(firstInit)
		{
			layer_bullMan = LayerMask.NameToLayer("_obstacles/BullMan");
			layer_default = LayerMask.NameToLayer("Default");
			
			body = rigidbody;
			self = PlayTransform;
			
			// The spawn height is measured once, 5 units above the ground.
			timerY = Ground.GetInstance().GetHeighGround()+5;
			
			cam = UIComponentCamera.GetInstance().camera;
            camTransform = cam.transform;
			// Screen point 16 pixels from the left edge; only its world x is used.
			scr = new Vector3(16f,0,0);
			
			storage = PlayObjectStorage.GetInstance();
			
			CapsuleCollider v = collider as CapsuleCollider;
			capsuleCenterY = v.center.y;
			capsuleHeightHalf = v.height * .5f;
		}
		
		SetLayer(layer_bullMan);
		
		// The list is emptied on each activation, so listeners have to register again after this
		// runs.
		listeners.Clear();
		
		body.isKinematic = false;
		dead = false;
	}
	
	
	public void AddListener(IBullMan listener)
	{
		listeners.Add(listener);
    }
	
	public bool IsDead()
	{
		return dead;
	}
	
	void SetDie()
	{
		dead = true;
		SetLayer(layer_default);
		body.isKinematic = true;
	}
	
	public void Die()
	{
		if(!dead)
		{
			SetDie();
			
			foreach(IBullMan listener in listeners)
            {
                listener.Die();
            }
		}
	}
	
	public override void KillPlayObject()
	{
		base.KillPlayObject();
		Die();
	}
	/// <summary>
	/// Сделать бычка злым.
	/// </summary>
    public void MakeAngry()
    {
		// No dead check here, so listeners are told again even if the bull-man is already dead.
		SetDie();
		if(Time.time - lastBullTime > BULL_TIME_DELAY )
		{
			lastBullTime = Time.time;
			Vector3 pos = new Vector3(cam.ScreenToWorldPoint(scr).x,timerY,0);
			PlayObject obj = storage.CreatePlayObjectByName("_other/BullTimer",pos,Quaternion.identity,null,false);
			obj.PlayTransform.parent = camTransform;
		}
		
        foreach(IBullMan listener in listeners)
        {
            listener.MakeAngry();
        }
    }
	
	public bool IsUpSide(float y)
	{
		// With y at 0, center 1, height 2 and splitLine 0.5, the threshold is 1 + 1 × 0.5 = 1.5.
		return y > self.position.y+capsuleCenterY+capsuleHeightHalf*splitLine;
	}

}
