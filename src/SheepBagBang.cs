/*
 * Handles the bag-bang object. Play sends StartFall to listeners, and LandGround makes the body
 * kinematic to freeze it in place before sending LandGround.
 */
using System.Collections.Generic;
using UnityEngine;

public class SheepBagBang : PlayObject {

	public override string GetKeyName()
	{
		return "_other/SheepBagBang";
	}

	//-----
	Rigidbody body;
	PlayObjectStorage storage;
	List<ISheepBagBang> listeners = new List<ISheepBagBang>();
	int layer = -1;

	public override void Initialize(bool firstInit)
	{
		if (firstInit) {
			body = rigidbody;
			storage = PlayObjectStorage.GetInstance();
			layer = LayerMask.NameToLayer("_other/SheepBagBang");
		}

		// Listeners are cleared for reuse, and the body is made non-kinematic again because
		// LandGround froze it in its previous life.
		listeners.Clear();
		body.isKinematic = false;
		SetLayer (layer);
	}

	public override void Play()
	{
		StratFall ();
	}

	public void ApplySpeed(float vx, float vy)
	{
		body.velocity = new Vector3(vx, vy, 0);
	}

	public void AddListener(ISheepBagBang listener)
    {
        listeners.Add(listener);
    }
    
    void StratFall()
    {
        foreach (ISheepBagBang l in listeners)
        {
            l.StartFall();
        }
    }    
	
	public void LandGround()
    {
        body.isKinematic = true;
        
        foreach (ISheepBagBang l in listeners)
        {
            l.LandGround();
        }
    }
	
    public void Hide()
    {
		storage.DeactivatePlayObject (this);
    }
}
