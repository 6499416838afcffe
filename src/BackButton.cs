/*
 * Animates a back arrow and handles its presses. SetScale sizes the sprites and the touch area,
 * and must run first because it is the only place the sprite field is fetched. Update loops a
 * slide of the main and trailing arrow. Down swaps in the pushed look and stops the loop. Out
 * restores the normal look and restarts the loop, and Click then returns either to the main menu
 * or to the level pack list.
 */
using UnityEngine;

public class BackButton : BoxButton {
    private const string NORMAL_NAME = "back_1";
    private const string PUSHED_NAME = "map_back_pushed";
    private const float ANIMATION_TIME = 0.4f;
    private exSprite sprite;
    private bool running;
    private float time;
    [SerializeField]
    private exSprite plate;
    [SerializeField]
    private exSprite secondArrow;
    private bool needAnimate = true;
    private float thisScale;

    public void SetScale(float scale) {
        thisScale = scale;
        sprite = GetComponent<exSprite>();

        var v = new Vector2(scale, scale);
        plate.scale = sprite.scale = v;

        plate.offset = new Vector2(40 * scale, -5 * scale);

        UpdateMesh();

        // The hit area is four times the scaled sprite, centred by a negative half offset; a
        // 20-wide sprite at scale 1 gives width 80 and offset_x -40.
        offset_x = (width = sprite.width * scale * 4) / -2f;
        offset_y = (height = sprite.height * scale * 4) / -2f;
    }

    public float Heigth {
        get {
            return sprite.height * sprite.scale.y;
        }
    }

    public float Width {
        get {
            return sprite.width * sprite.scale.x;
        }
    }

    public override void Down() {
        running = true;
        sprite.offset = secondArrow.offset = new Vector2(-thisScale * 25f, 0);
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED_NAME));
        UpdateMesh();
        // Stops Update's loop and hides the trailing arrow while held.
        needAnimate = secondArrow.enabled = false;
    }

    public override void Click() {
        Out();
        if (LevelPickerScreen.Instance.LevelPack == Constants.LevelPack.NONE) {
            LevelPickerScreen.Instance.OnHide();
            MainMenuBackground.GetInstance().OnShow();
        } else {
            LevelPickerScreen.Instance.ShowLevelPacks();
        }
    }

    public override void Out() {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL_NAME));
        UpdateMesh();
        sprite.offset = secondArrow.offset = Vector2.zero;
        // Zero time restarts the slide at once, with no rest.
        time = 0;
        needAnimate = secondArrow.enabled = true;
    }

    private void UpdateMesh() {
        sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
        plate.ForceUpdateMesh(plate.transform.GetComponent<MeshFilter>().sharedMesh);
        secondArrow.ForceUpdateMesh(secondArrow.transform.GetComponent<MeshFilter>().sharedMesh);
    }

    private void Awake() {
        BoxButtonListener.GetInstance().AddButton(this, 1);
        // Starting at -ANIMATION_TIME delays the first slide by 0.4 s.
        time = -ANIMATION_TIME;
        needAnimate = true;
    }

    private void Update() {
        if (needAnimate) {
            // Falls back to fixedDeltaTime so the loop still advances when deltaTime is zero, as
            // with a time scale of 0.
            time += Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime;
            if (time > 0) {
                float i = time / ANIMATION_TIME;
                // Negative time is a rest. After it, the arrow slides over 0.4 s while its x scale
                // goes from 0.7 to 1; at time 0.2, i is 0.5, giving offset -12.5*scale and x scale
                // 0.85*scale.
                sprite.offset = new Vector2(Mathf.Lerp(0, -thisScale * 25f, Mathf.Min(1, i)), 0);
                var scale = sprite.scale;
                scale.x = thisScale * Mathf.Lerp(.7f, 1, i);
                sprite.scale = scale;

                // The trailing arrow lags by 0.2 s.
                i = (time - 0.2f) / ANIMATION_TIME;
                i = Mathf.Max(0, Mathf.Min(1, i));

                secondArrow.offset = new Vector2(Mathf.Lerp(0, -thisScale * 25f, i), 0);
                // It arrives at time 0.6, and time jumps to -1.2, a 1.2 s rest before the slide
                // restarts from zero.
                if (i == 1) {
                    time = -1.2f;
                }
            }
            UpdateMesh();
        }
    }
}
