/*
 * Shows one decimal digit from a sprite atlas in a gold or red style and can fade it by lowering
 * its alpha.
 */
using UnityEngine;

public class Digit : MonoBehaviour {

	private exSprite sprite;
	private bool blend;
	private Mesh sharedMesh;

	private static readonly string[] TEXTURE_NAME_RED = new string[] { "0_red", "1_red", "2_red", "3_red", "4_red", "5_red", "6_red", "7_red", "8_red", "9_red" };
	private static readonly int[]    TEXTURE_INDEX_RED = new  int [TEXTURE_NAME_RED.Length];

	private static readonly string[] TEXTURE_NAME_GOLD = new string[] { "0_gold", "1_gold", "2_gold", "3_gold", "4_gold", "5_gold", "6_gold", "7_gold", "8_gold", "9_gold" };
	private static readonly int[]    TEXTURE_INDEX_GOLD = new  int [TEXTURE_NAME_GOLD.Length];

    private static exAtlas atlas = null;

	// Use this for initialization
	private void Awake () {
		sprite = GetComponent<exSprite>();		
		blend = false;

        // The atlas and both index tables are static, so only the first Digit to wake looks up the
        // names, and every later Digit reuses that atlas even if its own sprite points at another
        // one.
        if (atlas == null) {
            atlas = sprite.atlas;

			for (int i = 0; i < TEXTURE_NAME_RED.Length; i++) {
				TEXTURE_INDEX_RED[i] = atlas.GetIndexByName(TEXTURE_NAME_RED[i]);
			}

			for (int j = 0; j < TEXTURE_NAME_GOLD.Length; j++) {
				TEXTURE_INDEX_GOLD[j] = atlas.GetIndexByName(TEXTURE_NAME_GOLD[j]);
			}
		}
		
		sharedMesh = GetComponent<MeshFilter>().sharedMesh;
	}

	public void SetNumber(int digit, bool gold = true) {
		// digit indexes the ten-entry tables directly, so it must be 0 to 9; any other value
		// throws.
		sprite.SetSprite(atlas, gold ? TEXTURE_INDEX_GOLD[digit] : TEXTURE_INDEX_RED[digit], false);
		sprite.ForceUpdateMesh(sharedMesh);
	}
	
	public void SetBlend(bool flag, float coef = 0.3f) {
		// Compared against the cached flag, so a repeat call with the same flag skips the mesh
		// rebuild and also ignores a new coef.
		if (flag != blend) {
			blend = flag;
			var c = sprite.color;
			c.a = flag ? coef : 1f;
			sprite.color = c;
			sprite.ForceUpdateMesh(sharedMesh);
		}
	}

	public exSprite Sprite { get { return sprite; } }
	public exAtlas Atlas { get { return atlas; } }
}
