/*
 * A full-screen sprite exposed as a singleton through Instane, which Info turns on and off. Awake
 * scales it to cover the UI_Camera view. With orthographicSize 5 and aspect 1.5 the view is 15 by
 * 10, so a 100 by 50 sprite gets scale (0.15, 0.2); it starts disabled.
 */
using UnityEngine;

public class MainMenuToner : MonoBehaviour
{
	public static MainMenuToner Instane { get; private set; }
	
	public bool Enabled
	{
		get { return sprite.enabled; }

		set { sprite.enabled = value; }
	}
	
	private exSprite sprite;
	
	private void Awake()
	{
		Instane = this;
		sprite = GetComponent<exSprite>();
		Camera camera = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		float height = camera.orthographicSize * 2f;
		float width = height * camera.aspect;
		float scaleX = width / sprite.width;
		float scaleY = height / sprite.height;
        sprite.scale = new Vector2(scaleX, scaleY);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		Enabled = false;
	}
}
