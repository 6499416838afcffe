/*
 * On Start, loads the MainMenu scene through Loader.LoadManager, and Update does nothing.
 */
using UnityEngine;

public class VideoController : MonoBehaviour {
	
	void Start(){
		Loader.LoadManager.LoadLevel("MainMenu");
	}
	
	void Update(){
		
	}
}
