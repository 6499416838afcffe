/*
 * Reparents itself to the main camera at start, then circles the camera-space point (10, 2, 10) at
 * radius 1.5, advancing 5 radians per second.
 */
using UnityEngine;

public class SheepBasket : MonoBehaviour 
{	
	private Transform selfTransform;
	
	private float angle = 0.0f;
	
	void Start () 
	{
		selfTransform = transform;
		selfTransform.parent = Camera.main.transform;
	}
	
	void Update () 
	{
		angle += 5.0f * Time.deltaTime;
		
		selfTransform.localPosition = new Vector3(10.0f, 2.0f, 10.0f)  + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * 1.5f;
	}
}
