/*
 * Each left mouse click alternates between spawning a copy of gm and immediately destroying the
 * copy spawned by the previous click.
 */
using UnityEngine;

public class MaterialTextureTest : MonoBehaviour {
	[SerializeField]
	private Material mat;
	public Texture tex;

	[SerializeField]
	public GameObject gm;

	[SerializeField]
	public GameObject gm2;
	private GameObject indstance;
	private bool toggle=false;
	void Update() {
		// if user click mouse left key 
		if(Input.GetMouseButtonDown( 0 )){
			toggle=!toggle;
			if(toggle)
				indstance=(GameObject)Instantiate(gm);
			else
				DestroyImmediate(indstance);
		}
	}
}
