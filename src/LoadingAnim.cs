/*
 * On each physics step, sets the time of Anim1's "loading" clip to the elapsed game time.
 */
using UnityEngine;

public class LoadingAnim : MonoBehaviour {

	public Animation Anim1;
	public Animation Anim2;
	
	void FixedUpdate () 
	{
		Anim1["loading"].time = Time.time;
	}
}
