/*
 * Next-level button on the game-over screen. Show registers it with BoxButtonListener, enables its
 * sprites and child ButtonAnimation, and slides it in from 8 units right of its resting spot; Down
 * and Out swap between pushed and normal atlas sprites, with 1.1 scale while pushed. Click closes
 * the menu and either restarts into the level LevelLoader.NextLevel selects or, when that returns
 * false, loads the main menu through the loading scene.
 */
using UnityEngine;

public class GameOverNextButton : BoxButton {

    private const string FIRST_SPRITE_NAME = 	"gameover_next_lvl";
    private const string SECOND_SPRITE_NAME = 	"gameover_next_lvl_pushed";

	private static GameOverNextButton instance;

	private exSprite   sprite;
	private exSprite[] sprites;
	private ButtonAnimation anim;
	private Interpolator inter;
	private Vector3 normalPos;

	public static GameOverNextButton GetInstance() {
		return instance;
	}

	private void Awake () {
		instance = this;
		sprite = GetComponent<exSprite>();
		sprites = GetComponentsInChildren<exSprite>();
		anim = GetComponentInChildren<ButtonAnimation>();
		inter = GetComponent<Interpolator>();
		normalPos = transform.localPosition;

		// Hidden at Awake so the button starts unregistered and invisible until GameOverMenu calls
		// Show.
		Hide();
	}

	public void Show() {
		BoxButtonListener.GetInstance().AddButton(this, 1);

		foreach (var s in sprites) {
			s.enabled = true;
		}

		anim.Animate = true;
		inter.SetTo(normalPos);

		transform.localPosition = normalPos + new Vector3(8f, 0f);

		inter.SetFrom(transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}

	public void Hide() {
		BoxButtonListener horizontalList = BoxButtonListener.GetInstance();
		if (horizontalList != null) {
			horizontalList.RemoveButton(this);
		}
		
		foreach (var s in sprites) {
			s.enabled = false;
		}

		anim.Animate = false;
	}

	public override void Down() {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one * 1.1f;
	}

	public override void Click() {
		Out();
		// GameOverMenu.Hide also calls this button's Hide, so it is unregistered before the level
		// changes.
		GameOverMenu.Hide();
		if (LevelLoader.Instance.NextLevel())
		    LevelController.Instance.RestartLevel();
        else {
            MainMenuStats.SceneToLoad = LoadingScene.MainMenu;
            Loader.LoadManager.LoadLevelAsync("LoadingScene");
        }
	}

	public override void Out() {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one;
	}

	public AnimationCurve Curve { get { return inter.Curve; } set { inter.Curve = value; } }
}
