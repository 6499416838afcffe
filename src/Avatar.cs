// Written from its callers: the rival's avatar shown during a run (picture, score, name and place), which slides in, drops lower as the player nears and slides out.
using UnityEngine;

public class Avatar : MonoBehaviour
{
	private enum Motion
	{
		None,
		In,
		Down,
		Out
	}

	public static Avatar Instance { get; private set; }

	[SerializeField]
	private exSpriteFont nameText;
	[SerializeField]
	private exSpriteFont scoreText;
	[SerializeField]
	private exSpriteFont placeText;
	// Seconds per slide.
	[SerializeField]
	private float moveTime = 0.5f;
	// Where it stands hidden and where it drops to, from its shown place.
	[SerializeField]
	private Vector3 hiddenOffset = new Vector3(0f, 3f, 0f);
	[SerializeField]
	private Vector3 downOffset = new Vector3(0f, -1f, 0f);

	private Vector3 shownPos;
	private Vector3 moveFrom;
	private Vector3 moveTo;
	private float moveT;
	private Motion motion;

	public bool Showed { get; private set; }
	public bool AnimatingDown { get; private set; }
	public int CurrentScore { get; private set; }

	public MeshFilter SelfMFilter
	{
		get
		{
			MeshFilter f = GetComponent<MeshFilter>();
			return f != null ? f : gameObject.AddComponent<MeshFilter>();
		}
	}

	public Renderer SelfRenderer
	{
		get
		{
			Renderer r = GetComponent<Renderer>();
			return r != null ? r : gameObject.AddComponent<MeshRenderer>();
		}
	}

	private void Awake()
	{
		Instance = this;
		shownPos = transform.localPosition;
	}

	public void Show(Texture2D picture, int score, string playerName, int place)
	{
		CurrentScore = score;
		Renderer r = SelfRenderer;
		if (r.sharedMaterial != null)
		{
			r.sharedMaterial.mainTexture = picture;
		}
		r.enabled = true;
		SetText(nameText, playerName);
		SetText(scoreText, score + " m");
		SetText(placeText, place.ToString());
		gameObject.SetActiveRecursively(true);
		Showed = true;
		AnimatingDown = false;
		StartMove(shownPos + hiddenOffset, shownPos, Motion.In);
	}

	public void AnimateDown()
	{
		if (!Showed)
		{
			return;
		}
		AnimatingDown = true;
		StartMove(transform.localPosition, shownPos + downOffset, Motion.Down);
	}

	public void AnimateHide()
	{
		if (!Showed || motion == Motion.Out)
		{
			return;
		}
		StartMove(transform.localPosition, shownPos + hiddenOffset, Motion.Out);
	}

	// Hidden, it hands its record back, so the manager sends that rival's ghost runner when the run comes near.
	public void Hide()
	{
		HighscoreManager.Instance.RemoveShowed(CurrentScore);
		motion = Motion.None;
		Showed = false;
		AnimatingDown = false;
		transform.localPosition = shownPos + hiddenOffset;
		SelfRenderer.enabled = false;
		SetTextsActive(false);
	}

	private static void SetText(exSpriteFont label, string text)
	{
		if (label != null)
		{
			label.text = text;
			label.gameObject.active = true;
		}
	}

	private void SetTextsActive(bool on)
	{
		foreach (exSpriteFont label in new exSpriteFont[] { nameText, scoreText, placeText })
		{
			if (label != null)
			{
				label.gameObject.active = on;
			}
		}
	}

	private void StartMove(Vector3 from, Vector3 to, Motion m)
	{
		moveFrom = from;
		moveTo = to;
		moveT = 0f;
		motion = m;
		transform.localPosition = from;
	}

	private void Update()
	{
		if (motion == Motion.None)
		{
			return;
		}
		moveT = moveTime > 0f ? Mathf.Min(1f, moveT + Time.deltaTime / moveTime) : 1f;
		transform.localPosition = Vector3.Lerp(moveFrom, moveTo, moveT);
		if (moveT < 1f)
		{
			return;
		}
		if (motion == Motion.Out)
		{
			Hide();
			return;
		}
		// Down, it may be told to go.
		AnimatingDown = false;
		motion = Motion.None;
	}
}
