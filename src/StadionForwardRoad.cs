/*
 * Keeps the front ground strip endless by recycling its tagged sprite pieces. When the camera
 * moves, any piece that has fallen entirely behind the threshold px is moved to sit just beyond
 * the farthest piece on the other side. It also swaps the ground texture between the normal look
 * and the pit look. Awake collects the pieces and their half widths, which every other method
 * relies on.
 */
using UnityEngine;

public class StadionForwardRoad : MonoBehaviour, IBackgroundLayer {
	public string pitTexture = "cracked_ground_1";

	public string[] txSand = new string[]{"ground_1"};

	private static StadionForwardRoad _instance;

	private int[] txIndexSand;
	private bool _pit = false;
	private Transform[] sand;
	private float[] lengthSand, lengthStoneA, lengthStoneB, lengthStoneC;
	private Vector3 pos;

	public static StadionForwardRoad Instance {
		get { return _instance; }
		private set { _instance = value; }
	}

	public bool Pit {
		get { return _pit; }
		private set { _pit = value; }
	}

	void Awake() {
		Instance = this;
		Pit = false;
		useGUILayout = false;
		sand = StadionBackground.GetChildrenWithTag(transform, "StadionSand");
		exAtlas atlas = GetComponentInChildren<exSprite>().atlas;
		int count;

		count = txSand.Length;
		txIndexSand = new int[count];
		for (int i = 0; i < count; i++) {
			txIndexSand[i] = atlas.GetIndexByName(txSand[i]);
		}

		count = sand.Length;
		lengthSand = new float[count];

		for (int i = 0; i < count; i++) {
			exSprite sprite = sand[i].GetComponent<exSprite>();
			// Stores half the scaled width, since positions are piece centers and edges lie at
			// center plus or minus this value.
			lengthSand[i] = sprite.width * sprite.scale.x / 2;

		}
	}

	public void InitPos(float cameraPosX) {
		float min = 999999;
		for (int i = 0; i < sand.Length; i++) {
			if (min > sand[i].position.x) {
				min = sand[i].position.x;
			}
		}
		// Shifts all pieces together so the leftmost center ends at cameraPosX - 10, keeping their
		// spacing; Translate moves along each piece's local x axis.
		min -= cameraPosX;
		for (int i = 0; i < sand.Length; i++) {
			sand[i].Translate(-min - 10, 0, 0);
		}
	}

	public void UpdateLayer(float dx, float px) {
		if (dx > 0) {
			MoveForward(sand, txIndexSand, lengthSand, px);
		} else if (dx < 0) {
			MoveBack(sand, txIndexSand, lengthSand, px);
		}
	}

	/// <summary>
	/// Changes only the stored texture index; ForceSetPit also applies it to every piece and
	/// rebuilds their meshes.
	/// </summary>
	public void SetPit(bool pit) {
		Pit = pit;
		exAtlas atlas = sand[0].GetComponent<exSprite>().atlas;
		txIndexSand[0] = atlas.GetIndexByName(pit ? pitTexture : txSand[0]);
	}

	public void ForceSetPit(bool pit) {
		Pit = pit;
		exAtlas atlas = sand[0].GetComponent<exSprite>().atlas;
		txIndexSand[0] = atlas.GetIndexByName(pit ? pitTexture : txSand[0]);

		foreach (Transform s in sand) {
			exSprite ss = s.GetComponent<exSprite>();
			ss.SetSprite(ss.atlas, txIndexSand[0], false);
			ss.ForceUpdateMesh(s.GetComponent<MeshFilter>().sharedMesh);
		}
	}

	void MoveForward(Transform[] obj, int[] index, float[] length, float px) {
		for (int i = 0; i < obj.Length; i++) {
			pos = obj[i].position;
			// Example: pieces centered at 0 and 10 with half width 5, and px = 6. The first
			// piece's right edge 5 is behind 6 and the rightmost edge is 15, so it moves to center
			// 20. The edge is recomputed for each piece, so several recycled pieces line up in a
			// row.
			if (pos.x + length[i] < px) {
				float right = FindRight(obj, length);
				pos.x = right + length[i];
			}
			obj[i].position = pos;
		}
	}

	void MoveBack(Transform[] obj, int[] index, float[] length, float px) {
		for (int i = 0; i < obj.Length; i++) {
			pos = obj[i].position;
			if (pos.x - length[i] > px) {
				float left = FindLeft(obj, length);
				pos.x = left - length[i];
			}
			obj[i].position = pos;
		}
	}

	float FindRight(Transform[] obj, float[] length) {
		float max = obj[0].position.x + length[0];
		float temp;
		for (int i = 1; i < obj.Length; i++) {
			temp = obj[i].position.x + length[i];
			if (max < temp) {
				max = temp;
			}
		}
		return max;
	}

	float FindLeft(Transform[] obj, float[] length) {
		float min = obj[0].position.x - length[0];
		float temp;
		for (int i = 1; i < obj.Length; i++) {
			temp = obj[i].position.x - length[i];
			if (min > temp) {
				min = temp;
			}
		}
		return min;
	}
}
