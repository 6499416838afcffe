/*
 * Runs the bull-riding state. Each Initialize resets the shared static flags. StartFly is fanned
 * out to registered listeners, and velocity is smoothed for the movement logic. On ground contact
 * it swaps itself for a regular player plus a falling-bull object. AddListener needs the list that
 * only first init creates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerBullRider : PlayObject
{
	
	public static float yCoef = 1, vCoef = 1;
	

    #region Playobject
    public override void Initialize(bool firstInit)
    {
        SetLayer(LayerMask.NameToLayer("_solrizo/PlayerBullRider"));
        // On later inits the object re-registers as GameInfo's player and adds achievement
        // progress; first init only creates the listener list.
        if (!firstInit)
        {
			GameInfo.GetInstance().Player = this;
			AchievementsListener.AddProgress("ACHIEVEMENT_ID_PLACEHOLDER", 10.0/3.0);
        }
        else
        {
            m_listeners = new List<IPlayerBullRider>();
        }
		
		yCoef = vCoef = 1;
		bonusBull = false;
		InHole = false;
		this.body = this.rigidbody;
    }

    public override void InitializeComplete() { StartFly(); }
    #endregion
    #region Retained from playobject
    public override string GetKeyName()
    {
        return "_solrizo/PlayerBullRider";
    }
    #endregion

    public void StartFly()
    {
        ObjectiveController.Instance.ChangeProgressByGroup("CatchBullStart", 1f, false);
        foreach (IPlayerBullRider i in m_listeners)
        {
            i.StartFly();
        }
    }
	
	public static bool bonusBull;
	public static float bonusMeters;
	public bool InHole { get; set; }
	private Rigidbody body;
	public void SetSpeed(Vector3 vel) {
		float y = body.velocity.y;
		// Outside bonus mode, y is eased toward the target. With deltaTime 0.02 the blend factor
		// is 0.3, so a current y of 0 and a target of -1 give -0.3. In bonus mode y is applied
		// unchanged.
		vel.y = bonusBull ? vel.y : Mathf.Lerp(y, vel.y, Time.deltaTime * 15);
		body.velocity = vel;
	}
	public void SetSpeed(float vx, float vy) {
		body.velocity = new Vector3(vx, vy, 0);
	}
	public Vector3 GetSpeed(){
		return body.velocity;
	}

    public void AddSheepocabra(bool fromPlayer = false)
    {
        SheepocabraOnHeadController.Instance.AddSheepocabra(Cmp_PlayerBullRiderVisual.Instance.ModelBody, fromPlayer);
    }
	
	public void ChangeToPlayer() {
		if(!gameObject.active) return;
		
		if(LevelControl.Instance.currentLevel != 0) {
			LevelGenerator.Instance.isOnBull = false;
		}

		RaycastHit hit;
		// Casts 20 units down from two units behind the rider to check for a Hole. The result
		// gives the new player an upward kick and locks the falling bull's x.
		bool ray = Physics.Raycast(PlayTransform.position + new Vector3(-2, 0, 0), new Vector3(0, -1, 0), out hit, 20f);
        InHole = ray && hit.transform.CompareTag("Hole");
		// Переход в прыгуна
		SheepocabraOnHeadController.Instance.RemoveParents();

		PlayObject p = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/Player", transform.position, Quaternion.identity, null, false);
		p.transform.parent = transform.parent;

		Player p2 = p as Player;
		p2.AddSheepocabra(true);

		if(InHole) {
			p2.SetVelocityY(8);
		}

		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);

		// Падение на бычьей поляне
		PlayObject falledOne = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/BullFalled", transform.position - new Vector3(0.415f, 0, 0), Quaternion.identity, null, false);
		BullFalled bf = falledOne.GetComponent<BullFalled>();
		bf.SetSpeed(PlayerVelocityInfo.Instance.GetVelocity());
		bf.LockXPos = InHole;
		InHole = false;
		
		ObjectiveController.Instance.SetZeroProgressByGroup("NoGroundInRow");
	}

    #region IPlayerListener

    public void AddListener(IPlayerBullRider listener)
    {
        // Duplicates are ignored, so each listener receives StartFly once per call.
        if (m_listeners.Contains(listener))
        {
            return;
        }
        m_listeners.Add(listener); 
    }

    #endregion

    #region Private members
    List<IPlayerBullRider> m_listeners;
	#endregion
}
