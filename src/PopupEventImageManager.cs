/*
 * Sets changeMaterial's main texture to changeImage on start and clears it to null on destroy.
 */
using UnityEngine;

public class PopupEventImageManager : MonoBehaviour
{
	[SerializeField]private Material changeMaterial;
	[SerializeField]private Texture2D changeImage;
	
	void Start () {
		if(changeMaterial != null){
			changeMaterial.mainTexture = changeImage;
		}
	}
	
	void OnDestroy () {
		if(changeMaterial != null){
			changeMaterial.mainTexture = null;
		}
	}
}
