/*
 * Shows a lightning particle effect and fades the level background when a battle ends. On Final it
 * turns on the lightning. A lost battle outside the INFERNO background flashes dark red before
 * going black; any other outcome fades straight to black. Over stops the lightning. Update keeps
 * the lightning centred horizontally on the camera, cameraSize above its y.
 */
using ex2D.Core;
using UnityEngine;

public class Cmp_BattleBackground : ComponentBase, IMaterialColorControllerListener, IBattleGermesListener
{
	private const int EVENTID_COLOR_MIDCOLOR = 0;

	private const int EVENTID_COLOR_BLACK = 1;

	private const float FADE_TIME = 0.3333f;

	[SerializeField]
	private ParticleSystem lightning;

	private Transform lightTransform;

	public Cmp_BattleBackground()
	{
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			this.playObject.GetComponent<Cmp_BattleGermesGame>().AddListener(this);
			this.lightTransform = this.lightning.transform;
		}
		this.lightning.gameObject.active = false;
		this.lightning.Stop();
	}

	private void Update()
	{
		Vector3 position = this.lightTransform.position;
		// The effect stays pinned to the camera's x and sits cameraSize above the camera's y,
		// whatever the effect's own position was.
		position.y = CameraControllerNew.cameraPosition.y + CameraControllerNew.cameraSize;
		position.x = CameraControllerNew.cameraPosition.x;
		this.lightTransform.position = position;
	}

	public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
	{
		if (battleEvent == Cmp_BattleGermesGame.BattleEvent.Final)
		{
			this.lightning.gameObject.active = true;
			this.lightning.Play();
			// Final carries the battle outcome in data as a boxed int, which is converted back to
			// a BattleEvent.
			Cmp_BattleGermesGame.BattleEvent battleEvent2 = (Cmp_BattleGermesGame.BattleEvent)((int)data);
			if (battleEvent2 == Cmp_BattleGermesGame.BattleEvent.Lose && BackgroundController.Instance.CurrentBG != BackgroundType.INFERNO)
			{
				// Passes this with event ID 0 and a duration of half FADE_TIME.
				// IMaterialColorControllerEvent then receives ID 0 and follows with a fade to
				// black of the same length.
				BackgroundController.SetColor(new Color(0.5f, 0f, 0f, 1f), 0.16665f, this, 0);
			}
			else
			{
				BackgroundController.SetColor(Color.black, FADE_TIME, null, -1);
			}
		}
		else if (battleEvent == Cmp_BattleGermesGame.BattleEvent.Over)
		{
			this.lightning.Stop();
		}
	}

	public void IMaterialColorControllerEvent(int eventID)
	{
		int num = eventID;
		// Only ID 0, the one registered for the red flash, is acted on.
		if (num == 0)
		{
			BackgroundController.SetColor(Color.black, 0.16665f, null, -1);
		}
	}
}
