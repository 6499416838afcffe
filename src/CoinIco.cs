/*
 * Pulses a coin sprite: SetBig enlarges it to 1.5 times its starting scale, and Update shrinks it
 * by 2.5% per frame until it is back at that scale, rebuilding the mesh only while shrinking.
 */
using UnityEngine;

public class CoinIco : MonoBehaviour {
    const float MAX_SCALE = 1.5f;
    const float SCALE_REDUCTION = 0.975f;

    exSprite sprite;

    float defaultScale;
    float scale;

    void Awake() {
        sprite = GetComponent<exSprite>();
        defaultScale = sprite.scale.x;
        scale = defaultScale;
    }

    public void SetBig() {
        scale = MAX_SCALE * defaultScale;
    }

    void Update() {
        if (scale > defaultScale) {
            scale *= SCALE_REDUCTION;
            if (scale < defaultScale) {
                scale = defaultScale;
            }

            sprite.scale = new Vector2(scale, scale);

            sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        }
    }
}
