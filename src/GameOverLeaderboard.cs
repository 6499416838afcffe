/*
 * Game-over button that toggles the leaderboard panel. Show registers it with BoxButtonListener,
 * enables its sprites and slides it in from 8 units left of its resting spot; Down swaps to the
 * second atlas sprite at 1.1 scale and Out restores the first sprite and unit scale.
 */
using UnityEngine;

public class GameOverLeaderboard : BoxButton {
    private const string FIRST_SPRITE_NAME = 	"leaderboard_on" ;
    private const string SECOND_SPRITE_NAME = 	"leaderboard_off";

	private static GameOverLeaderboard instance;

	private exSprite sprite;
	private exSprite[] sprites;
	Interpolator inter;
	Vector3 normalPos;

	public static GameOverLeaderboard GetInstance() {
		return instance;
	}

	void Awake () {
		instance = this;
		sprite = GetComponent<exSprite>();
		sprites = GetComponentsInChildren<exSprite>();
		inter = GetComponent<Interpolator>();
		// Read before any Show offsets the button, so it stays the resting spot every slide
		// animation targets.
		normalPos = transform.localPosition;

		Hide();
	}

	public void Show() {
		BoxButtonListener.GetInstance().AddButton(this, 1);

		foreach (var s in sprites) {
			s.enabled = true;
			s.renderer.enabled = true;
		}

		// Out resets the sprite and scale first, then the interpolator gets its target and start
		// before Play, the start being 8 units left of the resting spot.
		Out();
		inter.SetTo(normalPos);
		transform.localPosition = normalPos - new Vector3(8f, 0f);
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
			s.renderer.enabled = false;
		}
	}

	public override void Down() {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one * 1.1f;
	}

	public override void Click() {
        if (LeaderboardManager.Instance.Showed) {
			LeaderboardManager.Instance.Hide();
			// Only the hide branch calls Out to restore the released sprite and scale; the show
			// branch leaves them as they are.
			Out();
		} else {
			LeaderboardManager.Instance.Show();
		}
	}

	public override void Out() {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one;
	}

	public AnimationCurve Curve { get { return inter.Curve; } set { inter.Curve = value; } }
}
