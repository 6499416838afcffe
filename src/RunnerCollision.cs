using UnityEngine;

/// <summary>
/// Gathered script for component _obstacles/Runner
/// </summary>
public class RunnerCollision : ComponentBase
{
	/// <summary>
	/// Runner
	/// </summary>
	Runner runner;
	
	/// <summary>
	/// Initialize the specified firstInit.
	/// </summary>
	/// <param name="firstInit">If set to <c>true</c> first init.</param>
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			runner = playObject as Runner;
		}
	}
	
	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnCollisionEnter(Collision other)
	{
		var otherGO = other.gameObject;
		if (otherGO.CompareTag("Ground"))
		{
			// Ground contact only lands the runner and never kills it.
			runner.LandGround ();
			return;
		}
		// A happy sheep only counts when IsDangerous returns true.
		if (otherGO.CompareTag("SheepHappy") && !otherGO.GetComponent<SheepHappy>().IsDangerous(true))
		{
			return;
		}
		if (!runner.GiantRunner)
		{
			if (otherGO.CompareTag("SheepFly") || otherGO.CompareTag("Bull"))
			{
				runner.Die(25);
			}
			else if (!runner.AnotherPlayer || !otherGO.CompareTag("Barrier"))
			{
				runner.Die(0);
			}
		}
		else if (otherGO.CompareTag("Bull")
			|| otherGO.CompareTag("Player")
			|| otherGO.CompareTag("PlayerSheepRider")
			|| otherGO.CompareTag("PlayerBullRider")
			|| otherGO.CompareTag("PlayerFall"))
		{
			// Giant runners die only to the bull or player forms; the kill counts as the player's
			// unless it was PlayerFall or Bull.
			runner.Die(0, !(otherGO.CompareTag("PlayerFall") || otherGO.CompareTag("Bull")));
		}
	}
}
