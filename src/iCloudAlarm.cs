using UnityEngine;

/// <summary>
/// Any frame the sprite gets enabled, Update disables it again.
/// </summary>
public class iCloudAlarm : MonoBehaviour
{
	private exSprite sprite;
	
	// Use this for initialization
	void Start ()
	{
		sprite = GetComponent<exSprite>();
		sprite.enabled = false;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if (sprite.enabled == true)
		{
			sprite.enabled = false;
		}
	}
}
