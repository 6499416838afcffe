using UnityEngine;

public class MyHighScore : MonoBehaviour {


	// Use this for initialization
	void Start () {
		// Shows the saved survival progress, read once at start.
		GetComponent<exSpriteFont>().text = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0).ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
