/*
 * Wraps a single sprite: SetSprite swaps its atlas image and rebuilds the mesh, Width and Height
 * give its scaled size, and Show toggles its visibility; Start must run before any of these.
 */
using UnityEngine;

public class Tooltip : MonoBehaviour {
    private exSprite sprite;
	// Use this for initialization
	void Start () {
        sprite = GetComponent<exSprite>();
        Show = false;
	}

    public void SetSprite(string spriteName) {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(spriteName));
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
    }

    public float Width {
        get
        {
            return sprite.scale.x * sprite.width;
        }
    }

    public float Height
    {
        get
        {
            return sprite.scale.y * sprite.height;
        }
    }

    public bool Show {
        get
        {
            return sprite.enabled;
        }
        set
        {
            sprite.enabled = value;
        }
    }
}
