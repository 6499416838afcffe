// Written from its callers: Icarus flying across the stadium sky; Refresh puts him back at his start to fly again.
using UnityEngine;

public class Ikar : MonoBehaviour
{
	[SerializeField] private Vector3 velocity = new Vector3(2f, 0.5f, 0f);

	private Vector3 startLocal;

	public static Ikar Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
		startLocal = transform.localPosition;
	}

	public void Refresh()
	{
		transform.localPosition = startLocal;
	}

	private void Update()
	{
		transform.localPosition += velocity * Time.deltaTime;
	}
}
