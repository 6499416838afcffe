// Written from its callers: spawns the dust effects (splash, cloud, building dust, sheep dust) from their prefabs at a place and scale; the effects end themselves.
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	private static EffectManager instance;

	// The pieces of one splash, back first, then front.
	[SerializeField]
	private GameObject[] dustSplashPrefabs = new GameObject[0];
	[SerializeField]
	private GameObject dustCloudPrefab;
	[SerializeField]
	private GameObject[] dustBuildingPrefabs = new GameObject[0];
	[SerializeField]
	private GameObject sheepDustPrefab;

	public static EffectManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (EffectManager)FindObjectOfType(typeof(EffectManager));
			}
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	// A scale above 0 sets the sprite scale; 0 keeps the prefab's.
	private static Transform Spawn(GameObject prefab, Vector3 position, float scale, Transform parent)
	{
		if (prefab == null)
		{
			return null;
		}
		Transform t = ((GameObject)Instantiate(prefab, position, prefab.transform.rotation)).transform;
		if (scale > 0f)
		{
			t.localScale = new Vector3(scale, scale, 1f);
		}
		if (parent != null)
		{
			t.parent = parent;
		}
		return t;
	}

	private static Transform[] SpawnAll(GameObject[] prefabs, Vector3 position, float scale, Transform parent)
	{
		if (prefabs == null || prefabs.Length == 0)
		{
			return null;
		}
		Transform[] result = new Transform[prefabs.Length];
		for (int i = 0; i < prefabs.Length; i++)
		{
			result[i] = Spawn(prefabs[i], position, scale, parent);
		}
		return result;
	}

	// The callers' last argument changes nothing that they read.
	public Transform[] SpawDustSplash(Vector3 position, float scale, Transform parent = null, bool inRun = false)
	{
		return SpawnAll(dustSplashPrefabs, position, scale, parent);
	}

	public Transform SpawDustCloud(Vector3 position, float scale, Transform parent = null)
	{
		return Spawn(dustCloudPrefab, position, scale, parent);
	}

	public Transform[] SpawDustBuilding(Vector3 position, float scale, Transform parent)
	{
		return SpawnAll(dustBuildingPrefabs, position, scale, parent);
	}

	// A puff on the ground at x, turned the way the sheep slides.
	public void SpawnSheepDust(float x, float velocityX)
	{
		Ground ground = Ground.GetInstance();
		float y = ground != null ? ground.GetHeighGround() : 0f;
		Transform t = Spawn(sheepDustPrefab, new Vector3(x, y, sheepDustPrefab != null ? sheepDustPrefab.transform.position.z : 0f), 0f, null);
		if (t != null && velocityX < 0f)
		{
			Vector3 s = t.localScale;
			s.x = -s.x;
			t.localScale = s;
		}
	}
}
