/*
 * A helmet that spawns a happy sheep 50 units ahead of the player every metersPeriod meters of the
 * current run, except while the FROZEN background is showing. The last spawn distance is a static
 * shared by all instances. It is reset on the first Initialize and at each level start through
 * MainThread, with which the helmet registers on every Initialize.
 */
using UnityEngine;

public class HelmetHappySheep : HelmetBase, IMainThread
{
	//---------------------------------------------------------------------------
	[SerializeField]
	string[] description;
	[SerializeField]
	int metersPeriod = 1000;
	static float lastMeters = 0;

	//------------------- DESCRIPTION AND PREVIEW ----------------------

	public override string[] GetDescription()
	{
		return description;
	}

	//------------------------------------------------------------------



	//---------------------------------------------------------------------------

	public override void Initialize(bool firstInit)
	{
		base.Initialize(firstInit);
		if (firstInit)
		{
			lastMeters = 0;
		}

		if(MainThread.GetInstance() != null)
		{
			MainThread.GetInstance().AddListener(this);
		}
	}
	public void LevelStart()
	{
		lastMeters =0;
	}


	#region LISTENER EMPTY METHODS

	public void LevelEnd()
	{

	}

	public void PlayerDeath()
	{

	}

	public void PlayerFinish()
	{

	}

	public void PlayerDeathStart()
	{

	}

	#endregion

	//---------------------------------------------------------------------------

	void FixedUpdate()
	{
		if(isHelmetActivated && BackgroundController.Instance.CurrentBG != BackgroundType.FROZEN)
		{
			var player = GameInfo.GetInstance().Player;
			Vector3 playerPos = player.PlayTransform.position;

			float meters =(GameInfo.GetInstance().GetRun());
			// Example: with the default period 1000 and lastMeters 0, a run of 1000.4 spawns one
			// sheep and moves lastMeters to 1000.4, so the next sheep comes at 2000.4.
			if(meters  - lastMeters >= metersPeriod)
			{
				lastMeters = meters;
				PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/SheepHappy", playerPos + new Vector3(50,0));
			}
		}
	}

	public override void Deactivate()
	{
		base.Deactivate();
	}
}
