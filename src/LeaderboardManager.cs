/*
 * Slides the leaderboard panel in and out with an Interpolator and coordinates the scroll list,
 * empty screen, plate, close button and other menus around it. Awake caches the child components,
 * stores the rest position and puts the interpolator in the Hide state; Start then hides the
 * sprites and the panel. Scrolling is enabled only when the slide-in ends, through
 * InterpolationEnd, and a finished slide-out hides the sprites and deactivates the panel. It also
 * rebuilds HighscoresStorage from either the flagged players or the friend list.
 */
using UnityEngine;

public class LeaderboardManager : MonoBehaviour, IInterpolationListener
{
	[SerializeField]
	private Transform tooltip;

	[SerializeField]
	private Transform tooltipHeader;

	private LBCloseButton closeButton;

	private LBScrollManager scrollManager;

	private LBEmptyScreen emptyScreenManager;

	private LBButtonPlate plate;

	private Interpolator inter;

	private Interpolator headerInterpolator;

	/// <summary>
	/// Rest position in local space, where the slide-in ends.
	/// </summary>
	private Vector3 startPosition;

	public bool Showed { get; private set; }

	public static LeaderboardManager Instance { get; private set; }

	public void Show()
	{
		SetInterpolatorSpeed(2f);
		base.gameObject.SetActiveRecursively(true);
		// On first show the children's Showed flags are reset so that their Show calls run,
		// because LBScrollManager.Show returns early while Showed is set.
		if (!Showed)
		{
			LBEmptyScreen.Instance.Showed = false;
			LBScrollManager.Instance.Showed = false;
		}
		Showed = true;
		exSpriteBase[] componentsInChildren = tooltip.GetComponentsInChildren<exSpriteBase>();
		foreach (exSpriteBase exSpriteBase2 in componentsInChildren)
		{
			exSpriteBase2.enabled = true;
		}
		// The empty screen shows when both lists are empty; else the scroll shows, with its own
		// empty screen for an empty tab.
		if (RankingSets.instance.FriendList.Count <= 0 && RankingSets.instance.WorldListInfo.Count <= 0)
		{
			emptyScreenManager.Show();
			scrollManager.Hide();
		}
		else
		{
			emptyScreenManager.Hide();
			scrollManager.Show();
		}
		if (Application.loadedLevelName == "MainMenu")
		{
			plate.Show();
			if (MainMenuHighscoresButton.Instance != null)
			{
				MainMenuHighscoresButton.Instance.Show(true);
			}
		}
		// Scrolling stays off during the slide-in; InterpolationEnd turns it back on for ShowUp.
		scrollManager.enabled = false;
		if (InGamePauseMenu.GetInstance() != null)
		{
			InGamePauseMenu.GetInstance().MoveBackPause();
		}
		if (GameOverMover.Instance != null)
		{
			GameOverMover.Instance.MoveBackText();
		}
		if (MainMenuToner.Instane != null)
		{
			MainMenuToner.Instane.Enabled = true;
		}
		if (iCloudMenu.Instance != null && iCloudMenu.Instance.Showed)
		{
			iCloudMenu.Instance.Hide();
		}
		// The panel slides in from 15 units below the rest position.
		inter.SetTo(startPosition);
		inter.SetFrom(startPosition - new Vector3(0f, 15f, 0f));
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
		if (headerInterpolator != null)
		{
			headerInterpolator.SetState(InterpolationState.ShowUp);
			headerInterpolator.Play();
		}
	}

	public void SetInterpolatorSpeed(float speed)
	{
		if (inter != null)
		{
			inter.Speed = speed;
		}
	}

	public void Hide()
	{
		// Outside the main menu, this requires an object named MK that carries MainMenuMKButton.
		if (Application.loadedLevelName != "MainMenu")
		{
			GameObject.Find("MK").GetComponent<MainMenuMKButton>().HideDelay();
		}
		Showed = false;
		scrollManager.RecordsHide();
		if (headerInterpolator != null)
		{
			headerInterpolator.SetState(InterpolationState.ShowUp);
			headerInterpolator.Play();
		}
		if (MainMenuToner.Instane != null)
		{
			MainMenuToner.Instane.Enabled = false;
		}
		// The endpoints are the current position and 15 units above rest. Only a panel in the
		// ShowUp state animates out; otherwise, as on the first call from Start after Awake set
		// Hide, it deactivates at once.
		inter.SetTo(base.transform.localPosition);
		inter.SetFrom(startPosition + new Vector3(0f, 15f, 0f));
		if (inter.GetState() == InterpolationState.ShowUp)
		{
			inter.SetState(InterpolationState.Hide);
			inter.Play();
		}
		else
		{
			base.gameObject.SetActiveRecursively(false);
		}
		if (InGamePauseMenu.GetInstance() != null)
		{
			InGamePauseMenu.GetInstance().NormalizePause();
		}
		if (GameOverMover.Instance != null)
		{
			GameOverMover.Instance.NormalizeText();
		}
	}

	/// <summary>
	/// Turns off the tooltip sprites, hides every child view, and passes false to the highscores
	/// button's Show.
	/// </summary>
	private void HideSprites()
	{
		exSpriteBase[] componentsInChildren = tooltip.GetComponentsInChildren<exSpriteBase>();
		foreach (exSpriteBase exSpriteBase2 in componentsInChildren)
		{
			exSpriteBase2.enabled = false;
		}
		scrollManager.Hide();
		emptyScreenManager.Hide();
		plate.Hide();
		closeButton.Hide();
		if (MainMenuHighscoresButton.Instance != null)
		{
			MainMenuHighscoresButton.Instance.Show(false);
		}
	}

	private void Awake()
	{
		Instance = this;
		scrollManager = GetComponentInChildren<LBScrollManager>();
		emptyScreenManager = GetComponentInChildren<LBEmptyScreen>();
		plate = GetComponentInChildren<LBButtonPlate>();
		closeButton = GetComponentInChildren<LBCloseButton>();
		startPosition = base.transform.localPosition;
		inter = GetComponent<Interpolator>();
		inter.SetTo(base.transform.localPosition);
		// The panel is pushed 20 units up, and the interpolator runs from there to the rest
		// position.
		base.transform.localPosition += new Vector3(0f, 20f, 0f);
		inter.SetFrom(base.transform.localPosition);
		inter.SetState(InterpolationState.Hide);
		inter.SetListener(this);
		if (tooltipHeader != null)
		{
			headerInterpolator = tooltipHeader.GetComponent<Interpolator>();
			if (headerInterpolator != null)
			{
				headerInterpolator.SetFrom(tooltipHeader.localPosition);
				headerInterpolator.SetTo(tooltipHeader.localPosition + new Vector3(0f, 2f));
			}
		}
		// World ranks are built up front only on level 0, with flagged players present and loading
		// not suppressed.
		if (LevelControl.Instance.currentLevel == 0 && FlagStatics.FlagPlayers.Count > 0 && !Connect.instance.NotLoadPeople)
		{
			SetWorldRanks();
		}
	}

	/// <summary>
	/// Replaces HighscoresStorage with the flagged players, skipping the one whose name matches the
	/// shown user name. Missing avatars get a blank 160 by 160 texture, and int.Parse throws on a
	/// non-numeric score string.
	/// </summary>
	public void SetWorldRanks()
	{
		HighscoresStorage.Clear();
		for (int i = 0; i < FlagStatics.FlagPlayers.Count; i++)
		{
			JsonReader.BeyondPlayer beyondPlayer = FlagStatics.FlagPlayers[i];
			HighscoreInfo highscoreInfo = new HighscoreInfo();
			if (RankingSets.instance.Pic[beyondPlayer.avatar] != null)
			{
				highscoreInfo.Avatar = RankingSets.instance.Pic[beyondPlayer.avatar];
			}
			else
			{
				highscoreInfo.Avatar = new Texture2D(160, 160);
			}
			highscoreInfo.Name = beyondPlayer.username;
			highscoreInfo.Score = int.Parse(beyondPlayer.score);
			if (highscoreInfo.Name != UserInfoPanel.instance.UserName.text)
			{
				HighscoresStorage.Add(highscoreInfo);
			}
		}
	}

	/// <summary>
	/// Replaces HighscoresStorage with the friend list, using a blank 100 by 100 texture when there
	/// is no face texture. Each score gets its list index added, so two friends at 100 in slots 0
	/// and 1 are stored as 100 and 101.
	/// </summary>
	public void SetFriendRanks()
	{
		HighscoresStorage.Clear();
		for (int i = 0; i < RankingSets.instance.FriendList.Count; i++)
		{
			RankingSets.InGameRankInfo inGameRankInfo = RankingSets.instance.FriendList[i];
			HighscoreInfo highscoreInfo = new HighscoreInfo();
			if (inGameRankInfo.Face2d != null && inGameRankInfo.Face2d.Face.mainTexture != null)
			{
				highscoreInfo.Avatar = inGameRankInfo.Face2d.Face.mainTexture as Texture2D;
			}
			else
			{
				highscoreInfo.Avatar = new Texture2D(100, 100);
			}
			highscoreInfo.Name = inGameRankInfo.Name;
			highscoreInfo.Score = int.Parse(inGameRankInfo.score) + i;
			HighscoresStorage.Add(highscoreInfo);
		}
	}

	private void Start()
	{
		HideSprites();
		Hide();
	}

	private void Update()
	{
	}

	/// <summary>
	/// At the end of Hide, sprites go off and the panel goes inactive; at the end of ShowUp,
	/// scrolling is enabled again.
	/// </summary>
	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		if (state == InterpolationState.Hide)
		{
			HideSprites();
			base.gameObject.SetActiveRecursively(false);
		}
		else if (state == InterpolationState.ShowUp)
		{
			scrollManager.enabled = true;
		}
	}
}
