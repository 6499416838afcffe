/*
 * Drives the on-screen battle captions: a 3-2-1 countdown ending in "fight", a tap hint during the
 * first battle, and win or lose banners. Initialize parents the three text models and the four
 * loose GameObjects to the UI camera and hides them. Events from the battle game singleton then
 * activate and play them in order. The isFirstTime flag is set on first init and cleared on a win,
 * and it gates the tap hint's placement, its per-frame tracking in Update and its hiding.
 * Deactivate moves everything back under this component's transform.
 */
using ex2D.Core;
using UnityEngine;

public class Cmp_BattleAnimText : ComponentBase, IAnimEventListener, IBattleGermesListener
{
	private const string ANIM_NAME_COUNTER_1 = "1";

	private const string ANIM_NAME_COUNTER_2 = "2";

	private const string ANIM_NAME_COUNTER_3 = "3";

	private const string ANIM_NAME_COUNTER_FIGHT = "fight";

	private const string ANIM_NAME_TAP_LOOP = "Loop";

	private const string ANIM_NAME_TAP_TAP = "Tap";

	private const string ANIM_NAME_RESOULT_WIN = "Win";

	private const string ANIM_NAME_RESOULT_LOSE = "Lose";

	[SerializeField]
	private ModelSheme fight123;

	[SerializeField]
	private ModelSheme tap;

	private Vector3 tapPosition;

	[SerializeField]
	private ModelSheme winLose;

	/// <summary>
	/// Public and static. While isFirstTime holds, Update copies it into the tap model and dianji
	/// every frame, keeping only the tap model's own z.
	/// </summary>
	public static Vector3 tapTargetPosition;

	private ModelSheme[] textModels;

	private bool isFirstTime = true;

	/// <summary>
	/// Number of SheepTap events that hide the hint. The counter is reset in Initialize, so with 1
	/// the first tap of each run hides it.
	/// </summary>
	private int hintSheepNum = 1;

	private int hintSheepNumCounter;

	public GameObject zhandou;

	public GameObject dianji;

	public GameObject yingle;

	public GameObject shule;

	public Cmp_BattleAnimText()
	{
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			Cmp_BattleGermesGame.Instance.AddListener(this);
			// Built only on first init, so that the loop below can hide and reparent all three
			// models on every Initialize.
			this.textModels = new ModelSheme[3];
			this.textModels[0] = this.fight123;
			this.textModels[1] = this.tap;
			this.textModels[2] = this.winLose;
			// Lets AnimCycleEvent switch the tap model from "Tap" to "Loop" when a "Tap" cycle
			// ends.
			this.tap.AddCycleEvent("Tap", this);
			this.isFirstTime = true;
		}
		Transform transform = UIComponentCamera.GetInstance().camera.transform;
		int i = 0;
		int num = this.textModels.Length;
		while (i < num)
		{
			this.textModels[i].gameObject.SetActiveRecursively(false);
			Transform transform2 = this.textModels[i].transform;
			transform2.parent = transform;
			// Local z of 20 keeps the models at a fixed depth in front of the UI camera. The
			// positions set later for the tap model keep this z.
			transform2.localPosition = new Vector3(0f, 0f, 20f);
			i++;
		}
		this.shule.SetActiveRecursively(false);
		this.shule.transform.parent = transform;
		this.shule.transform.localPosition = new Vector3(0f, 1f, 20f);
		this.yingle.SetActiveRecursively(false);
		this.yingle.transform.parent = transform;
		this.yingle.transform.localPosition = new Vector3(0f, 1f, 20f);
		this.dianji.SetActiveRecursively(false);
		this.dianji.transform.parent = transform;
		this.dianji.transform.localPosition = new Vector3(6f, 5.6f, 20f);
		this.zhandou.SetActiveRecursively(false);
		this.zhandou.transform.parent = transform;
		this.zhandou.transform.localPosition = new Vector3(0f, 3f, 20f);
		this.hintSheepNumCounter = 0;
	}

	public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
	{
		switch (battleEvent)
		{
		case Cmp_BattleGermesGame.BattleEvent.Ready:
			break;
		case Cmp_BattleGermesGame.BattleEvent.Steady:
			this.fight123.gameObject.SetActiveRecursively(true);
			this.fight123.Play("1");
			break;
		case Cmp_BattleGermesGame.BattleEvent.SteadySheep:
			this.fight123.Play("2");
			break;
		case Cmp_BattleGermesGame.BattleEvent.SheepsOut:
			this.fight123.Play("3");
			// The tap position is captured only during the first battle. Here data must be a boxed
			// Vector3, or the cast throws.
			if (this.isFirstTime)
			{
				Vector3 a = (Vector3)data;
				// Only x and y come from the event, so the tap model keeps its depth.
				a.z = this.tap.transform.localPosition.z;
				this.tapPosition = a;
			}
			break;
		case Cmp_BattleGermesGame.BattleEvent.Fight:
			this.fight123.Play("fight");
			this.zhandou.SetActiveRecursively(true);
			this.zhandou.animation.Play();
			break;
		case Cmp_BattleGermesGame.BattleEvent.Start:
			if (this.isFirstTime)
			{
				this.tap.gameObject.SetActiveRecursively(true);
				this.tap.transform.localPosition = this.tapPosition;
				this.tap.Play("Tap");
				this.dianji.SetActiveRecursively(true);
				this.dianji.animation.Play();
			}
			break;
		case Cmp_BattleGermesGame.BattleEvent.SheepTap:
			this.hintSheepNumCounter++;
			// Equality rather than >= means HideHint is triggered only by the tap that reaches the
			// count.
			if (this.hintSheepNum == this.hintSheepNumCounter)
			{
				this.HideHint();
			}
			break;
		case Cmp_BattleGermesGame.BattleEvent.Final:
			this.HideHint();
			break;
		case Cmp_BattleGermesGame.BattleEvent.Win:
			this.winLose.gameObject.SetActiveRecursively(true);
			this.winLose.Play("Win");
			this.yingle.SetActiveRecursively(true);
			this.yingle.animation.Play();
			// Cleared only on a win, so after a first win the hint, its tracking and HideHint stay
			// off until a first-init Initialize sets the flag again.
			this.isFirstTime = false;
			break;
		case Cmp_BattleGermesGame.BattleEvent.Lose:
			this.winLose.gameObject.SetActiveRecursively(true);
			this.winLose.Play("Lose");
			this.shule.SetActiveRecursively(true);
			this.shule.animation.Play();
			break;
		case Cmp_BattleGermesGame.BattleEvent.NONE:
			break;
		}
	}

	private void Update()
	{
		if (this.isFirstTime)
		{
			Cmp_BattleAnimText.tapTargetPosition.z = this.tap.transform.localPosition.z;
			this.tap.transform.localPosition = Cmp_BattleAnimText.tapTargetPosition;
			// dianji sits up and to the right of the target. For example, a target of (1, 2) puts
			// it at (3, 6).
			this.dianji.transform.localPosition = new Vector3(Cmp_BattleAnimText.tapTargetPosition.x + 2f, Cmp_BattleAnimText.tapTargetPosition.y + 4f, Cmp_BattleAnimText.tapTargetPosition.z);
		}
	}

	private void HideHint()
	{
		// Does nothing when the hint is already hidden, for example when a SheepTap hid it before
		// Final arrives.
		if (this.isFirstTime && this.tap.gameObject.active)
		{
			this.tap.gameObject.SetActiveRecursively(false);
			this.dianji.SetActiveRecursively(false);
		}
	}

	public override void Deactivate()
	{
		Transform transform = base.transform;
		int i = 0;
		int num = this.textModels.Length;
		// The four loose objects are reparented once per text model; doing it repeatedly has the
		// same result as doing it once.
		while (i < num)
		{
			this.textModels[i].transform.parent = transform;
			this.zhandou.transform.parent = transform;
			this.yingle.transform.parent = transform;
			this.shule.transform.parent = transform;
			this.dianji.transform.parent = transform;
			i++;
		}
	}

	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
	}

	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		string text = animName;
		// Only the end of a "Tap" cycle is handled; other animation names fall through.
		switch (text)
		{
		case "Tap":
			this.tap.Play("Loop");
			break;
		}
	}
}
