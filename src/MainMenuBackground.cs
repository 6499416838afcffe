/*
 * Main menu screen: scales its background to the UI camera, shows and hides every child button
 * that implements IMainMenuButton, and passes both actions on to the background animation. It
 * starts hidden and keeps a static instance that OnDestroy clears.
 */
using UnityEngine;

public class MainMenuBackground : MenuScreen {
	public const float MAIN_MENU_BUTTON_SCALER = 1.25f;
	public const float MAIN_MENU_BUTTON_SCALER_X = 2f;
	[SerializeField] private MainMenuMusicButton musicButton;
	[SerializeField] private MainMenuSoundButton soundButton;
	[SerializeField] private MainMenuConfigButton configButton;
	[SerializeField] private MainMenuMarketButton marketButton;
	[SerializeField] private MainMenuHighscoresButton highscoreButton;
	[SerializeField] private MainMenuAchieveButton achieveButton;
	[SerializeField] private MainMenuFacebookButton facebookButton;
	[SerializeField] private MainMenuInfoButton infoButton;
	[SerializeField] private MainMenuShowMoreButton moreButton;
	[SerializeField] private MainMenuAchivmentsButton achivmentsButton;
	[SerializeField] private MenuBgAnim anim;

	private static MenuScreen instance;
	private exSprite sprite;

	public static MenuScreen GetInstance(){
		return instance;
	}

	private void Start(){
		MarketPlace.Instance.gameObject.SetActiveRecursively (false);
	}

	private void Awake(){
		instance = this;
		this.sprite = base.GetComponent<exSprite>();
		Camera camera = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		// Factor that makes the sprite as tall as the camera's view; with orthographicSize 5 and
		// sprite height 500 it is 0.02, and the buttons get half of that.
		float num = 2f * camera.orthographicSize / this.sprite.height;
		this.sprite.scale = new Vector2(num, num);
		BoxButton[] componentsInChildren = base.GetComponentsInChildren<BoxButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			BoxButton boxButton = componentsInChildren[i];
			if (boxButton is IMainMenuButton)
			{
				(boxButton as IMainMenuButton).SetScale(num * 0.5f);
			}
		}
		this.OnHide(false);
	}

	public override void OnShow()
	{
		// Resets the remembered level pack to -1 each time the menu appears.
		MainMenuStats.LastLevelPack = -1;
		this.sprite.enabled = true;
		base.gameObject.SetActiveRecursively(true);
		// Collected after activating the hierarchy, since GetComponentsInChildren skips inactive
		// objects and would miss the buttons.
		BoxButton[] componentsInChildren = base.GetComponentsInChildren<BoxButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			BoxButton boxButton = componentsInChildren[i];
			if (boxButton is IMainMenuButton)
			{
				(boxButton as IMainMenuButton).Show();
			}
		}
		if (this.anim != null)
		{
			this.anim.OnShow();
		}
		else
		{
			Debug.LogWarning("Solrizo is null");
		}
	}

	public override void OnHide()
	{
		this.OnHide(true);
	}

	public void OnHide(bool gcControl)
	{
		// Collected before the hierarchy is deactivated, for the same reason.
		BoxButton[] componentsInChildren = base.GetComponentsInChildren<BoxButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			BoxButton boxButton = componentsInChildren[i];
			if (boxButton is IMainMenuButton)
			{
				(boxButton as IMainMenuButton).Hide();
			}
		}
		this.sprite.enabled = false;
		base.gameObject.SetActiveRecursively(false);
		// Deactivating recursively also turns this object off; switching it back on keeps the root
		// active while its children stay inactive.
		base.gameObject.active = true;
		if (this.anim != null)
		{
			this.anim.OnHide(gcControl);
		}
		else
		{
			Debug.LogWarning("Solrizo is null");
		}
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
