// Written from its callers: meteors over the stadium; each AddMeteor launches a meteor from the prefab that falls and is destroyed after its lifetime.
using System.Collections.Generic;
using UnityEngine;

public class Meteorits : MonoBehaviour
{
	[SerializeField] private GameObject meteorPrefab;
	[SerializeField] private float lifeTime = 3f;
	[SerializeField] private Vector3 velocity = new Vector3(-6f, -8f, 0f);

	private List<GameObject> meteors = new List<GameObject>();

	public static Meteorits Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void AddMeteor()
	{
		if (meteorPrefab == null)
		{
			return;
		}
		GameObject m = (GameObject)Object.Instantiate(meteorPrefab, transform.position + new Vector3(Random.Range(-10f, 10f), 0f, 0f), Quaternion.identity);
		m.transform.parent = transform;
		meteors.Add(m);
		Object.Destroy(m, lifeTime);
	}

	public void HideAll()
	{
		foreach (GameObject m in meteors)
		{
			if (m != null)
			{
				Object.Destroy(m);
			}
		}
		meteors.Clear();
	}

	private void Update()
	{
		meteors.RemoveAll(m => m == null);
		foreach (GameObject m in meteors)
		{
			m.transform.position += velocity * Time.deltaTime;
		}
	}
}
