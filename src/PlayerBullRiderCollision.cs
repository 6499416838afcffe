/*
 * Routes the bull rider's collisions by the other object's tag. Ground contact turns the rider
 * back into a regular player. Each other listed tag bumps its own GameInfo counter, and most also
 * advance an objective group by 1. Unlisted tags are ignored.
 */
using UnityEngine;

public class PlayerBullRiderCollision : ComponentBase
{
	private PlayerBullRider m_playerBullRider;
	
	public override void Initialize(bool firstInit)
	{
		// Fetched on every Initialize, not only the first, so a reused object points at its
		// current rider.
		m_playerBullRider = playObject.GetComponent<PlayerBullRider>();
	}

	void OnCollisionEnter(Collision other)
	{
		GameObject thisOne = other.gameObject;
		if(other.gameObject.CompareTag("Ground"))
        {
            // Ends the ride at once; ChangeToPlayer itself returns early when the rider's game
            // object is inactive.
            PlayerBullRider_Ground(thisOne);
		}
        else if (other.gameObject.CompareTag("Runner"))
        {
				// Counters are running totals on GameInfo, and objective groups advance by 1 per
				// contact event.
				GameInfo.GetInstance().RunnerCollision++;
				ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit", 1f, false);
		}
		else if (other.gameObject.CompareTag("BigBarrier"))
		{
				GameInfo.GetInstance().BigBarrierCollision++;
		}else if (other.gameObject.CompareTag("Sheep"))
		{
			GameInfo.GetInstance().SheepCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
		}else if (other.gameObject.CompareTag("Barrier"))
		{
			GameInfo.GetInstance().BarrierCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("BarrierHit", 1f, false);
		}else if (other.gameObject.CompareTag("BullMan"))
		{
			GameInfo.GetInstance().BullmanCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("BullmanHit", 1f, false);
		}
		else if(other.gameObject.CompareTag("Bull"))
		{
			GameInfo.GetInstance().BullCollision++;
		}
		else if (other.gameObject.CompareTag("PowerLifter"))
		{
			GameInfo.GetInstance().PowerlifterCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1f, false);
		}
		else if (other.gameObject.CompareTag("PowerLifterBag"))
		{
			// Bag and stick hits feed the same PowerLifterHit group as the lifter itself, but each
			// keeps its own counter.
			GameInfo.GetInstance().PowerlifterBagCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1f, false);
		}
		else if (other.gameObject.CompareTag("PowerLifterStick"))
		{
			GameInfo.GetInstance().PowerlifterStickCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1f, false);
		}
		else if (other.gameObject.CompareTag("SheepBag"))
		{
			// Every sheep-related tag (bag, rope, fly, fly on ground) also feeds the shared
			// SheepHit group.
			GameInfo.GetInstance().SheepBagCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
		}
		else if (other.gameObject.CompareTag("Ropers"))
		{
			GameInfo.GetInstance().RopersCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("RoperHit", 1f, false);
		}
		else if (other.gameObject.CompareTag("SheepRope"))
		{
			GameInfo.GetInstance().SheepRopeCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
		}
		else if (other.gameObject.CompareTag("SheepFly"))
		{
			GameInfo.GetInstance().SheepFlyCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
		}
		else if (other.gameObject.CompareTag("SheepFly_Ground"))
		{
			GameInfo.GetInstance().SheepFlyGroundCollision++;
			ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
		}
		else if (other.gameObject.CompareTag("HighScoreStatue"))
		{
			// Statue and statue head share one counter and advance no objective.
			GameInfo.GetInstance().StatueCollision += 1;
		}
		else if (other.gameObject.CompareTag("StatueHead"))
		{
			GameInfo.GetInstance().StatueCollision += 1;
		}
	}
	
	private void PlayerBullRider_Ground(GameObject obj)
	{
		//Пересоздание персонажем
		m_playerBullRider.ChangeToPlayer();
	}
}
