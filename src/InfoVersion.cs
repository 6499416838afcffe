/*
 * On Awake, writes a fixed label followed by MenuScreenManager.VERSION into this object's sprite
 * font and rebuilds its mesh.
 */
using UnityEngine;

public class InfoVersion : MonoBehaviour {
	
	private void Awake()
	{
        exSpriteFont font = GetComponent<exSpriteFont>();
		font.text = "版本 " + MenuScreenManager.VERSION;
		font.ForceUpdateMesh( GetComponent<MeshFilter>().sharedMesh);
	}
}
