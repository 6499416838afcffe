// Written from its callers: the level picker menu screen: either the row of level-pack banners or the numbered levels of one chosen pack.
using UnityEngine;

public class LevelPickerScreen : MenuScreen
{
	private const int LEVELS_IN_ROW = 5;

	[SerializeField]
	private LevelPackButton[] packButtons = new LevelPackButton[0];
	[SerializeField]
	private LevelButton[] levelButtons = new LevelButton[0];
	[SerializeField]
	private LevelPackSprite packSprite;

	private Camera cam;

	public static LevelPickerScreen Instance { get; private set; }

	public Camera CurrentCamera
	{
		get { return cam; }
	}

	// NONE while the pack banners are shown.
	public Constants.LevelPack LevelPack { get; private set; }

	// Returns to the pack last opened, or plays the unlock of a pack just won, else shows the banners.
	public override void OnShow()
	{
		Constants.LevelPack last = (Constants.LevelPack)MainMenuStats.LastLevelPack;
		if (MainMenuStats.NewLevelPack < 0 && last > Constants.LevelPack.SURVIVAL && last <= Constants.LevelPack.HERMES
			&& LevelLoader.Instance.LevelPackOpened(last))
		{
			ShowLevels(last);
			return;
		}
		ShowLevelPacks();
		foreach (LevelPackButton button in packButtons)
		{
			if ((int)button.LevelPack == MainMenuStats.NewLevelPack && button.Opened)
			{
				button.AnimateOpened();
			}
		}
		MainMenuStats.NewLevelPack = -1;
	}

	public override void OnHide()
	{
		HideLevels();
		foreach (LevelPackButton button in packButtons)
		{
			button.Hide();
		}
		LevelPack = Constants.LevelPack.NONE;
	}

	// The banners stand in two rows of four across the screen, the first pack first.
	public void ShowLevelPacks()
	{
		HideLevels();
		LevelPack = Constants.LevelPack.NONE;
		MainMenuStats.LastLevelPack = -1;
		for (int i = 0; i < packButtons.Length; i++)
		{
			Place(packButtons[i].transform, (i % 4 + 0.5f) / 4f, i < 4 ? 0.68f : 0.3f);
			packButtons[i].Show();
		}
	}

	// Levels are opened in order: one more than the count already won; those past the pack's required count are the extreme ones.
	public void ShowLevels(Constants.LevelPack levelPack)
	{
		foreach (LevelPackButton button in packButtons)
		{
			button.Hide();
		}
		LevelPack = levelPack;
		MainMenuStats.LastLevelPack = (int)levelPack;
		packSprite.Show();
		HermesSprite.Instance.Show();

		int size = LevelLoader.Instance.GetLevelPackSize(levelPack);
		int progress = LevelLoader.Instance.GetLevelPackProgress(levelPack);
		int extreme = LevelLoader.Instance.ExtremeIndex(levelPack);
		for (int i = 0; i < levelButtons.Length; i++)
		{
			LevelButton button = levelButtons[i];
			if (i >= size)
			{
				button.Hide();
				continue;
			}
			button.Show();
			button.Number = i + 1;
			button.Extreme = extreme > 0 && i + 1 >= extreme;
			button.Opened = i <= progress;
			Place(button.transform, (i % LEVELS_IN_ROW + 0.5f) / LEVELS_IN_ROW, 0.5f - (i / LEVELS_IN_ROW) * 0.22f);
		}
	}

	private void HideLevels()
	{
		foreach (LevelButton button in levelButtons)
		{
			button.Hide();
		}
		packSprite.Hide();
		HermesSprite.Instance.Hide();
	}

	private void Place(Transform t, float x, float y)
	{
		Vector3 pos = cam.ViewportToWorldPoint(new Vector3(x, y, 0f));
		pos.z = t.position.z;
		t.position = pos;
	}

	private void Awake()
	{
		Instance = this;
		LevelPack = Constants.LevelPack.NONE;
		cam = GameObject.FindGameObjectWithTag("UI_Camera").camera;
	}

	// The banners know their pack by their place in the list, from the first mission pack on (a pack opens by the progress in the pack
	// before it, which survival has not); the chosen pack's banner and the Hermes plate take the banners' scale.
	private void Start()
	{
		for (int i = 0; i < packButtons.Length; i++)
		{
			packButtons[i].SetLevelPack(Constants.LevelPack.RUNNER + i);
		}
		float scale = packButtons[packButtons.Length - 1].Scale;
		packSprite.SetScale(scale);
		HermesSprite.Instance.SetScale(scale);
	}
}
