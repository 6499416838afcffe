// Written from its callers: the stadium sky; fades its colour to the given sky state over a time, and holds the battle-mode flag.
using UnityEngine;

public class Sky : MonoBehaviour
{
	[SerializeField] private Color evening = new Color(1f, 0.6f, 0.4f);
	[SerializeField] private Color night = new Color(0.2f, 0.2f, 0.4f);
	[SerializeField] private Color sunrise = new Color(1f, 0.8f, 0.6f);
	[SerializeField] private Color day = Color.white;
	[SerializeField] private Color battle = new Color(0.4f, 0.4f, 0.5f);

	private exSprite[] sprites = new exSprite[0];
	private Color from = Color.white;
	private Color to = Color.white;
	private float time;
	private float duration;

	public static Sky Instance { get; private set; }

	public bool BattleMode { get; set; }

	public SkyState State { get; private set; }

	private void Awake()
	{
		Instance = this;
		sprites = GetComponentsInChildren<exSprite>();
	}

	public void SetState(SkyState state, float changeTime)
	{
		State = state;
		// Starts from the first sprite's current colour, so a state set mid-fade continues from
		// what is on screen; all sprites get the same colour.
		from = sprites.Length > 0 ? sprites[0].color : Color.white;
		to = ColorOf(state);
		time = 0f;
		// A changeTime of zero or less finishes the fade on the next frame instead of dividing by
		// zero.
		duration = Mathf.Max(changeTime, 0.00001f);
	}

	private Color ColorOf(SkyState state)
	{
		switch (state)
		{
		case SkyState.Evening: return evening;
		case SkyState.Night: return night;
		case SkyState.Sunrise: return sunrise;
		default: return day;
		}
	}

	private void Update()
	{
		// Battle mode swaps the target without changing State; once a fade has finished the factor
		// is 1, so toggling it switches colour at once.
		Color target = BattleMode ? battle : to;
		time = Mathf.Min(duration, time + Time.deltaTime);
		// Before any SetState, duration is 0 and the factor is 1, so sprites show the target
		// directly.
		Color c = Color.Lerp(from, target, duration > 0f ? time / duration : 1f);
		foreach (exSprite s in sprites)
		{
			s.color = c;
		}
	}
}
