/*
 * Rocks the object about z by w degrees each frame, reversing w once time passes 40, after about
 * 0.41 seconds.
 */
using UnityEngine;

public class Wings : MonoBehaviour {
	public float w = 0.5f;
	
	float time;
	
	void Awake() {
		useGUILayout = false;
	}
	
	// Update is called once per frame
	void Update () {
		int i = (int)time;
		if(i > 40)
		{
			w = -w;
			i = 0;
			time = 0;
		}
		transform.Rotate(Vector3.forward * w);
		time += 100.0f * Time.deltaTime;
	}
}
