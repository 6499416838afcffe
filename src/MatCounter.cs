/*
 * Editor inspection helper. ExecuteInEditMode makes Update run in the editor, where two serialized
 * flags act as one-shot buttons. Setting needMatCh assigns mat to every child MeshRenderer.
 * Setting countScale turns off shadows, logs renderers whose local scale is not one and each
 * distinct shared material, then prints the material count.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class matCounter : MonoBehaviour 
{
	[SerializeField] private bool countScale = false;
	[SerializeField] private bool trChng = false;
	[SerializeField] private bool fontC = false;
	
	[SerializeField] private exBitmapFont fontt;
	
	[SerializeField] private Material mat;
	[SerializeField] private bool needMatCh;
	
	void Update () 
	{
		if(needMatCh)
		{
			// Cleared before working, so each tick of the checkbox runs the reassignment only
			// once.
			needMatCh = false;
			MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();
			foreach(var ren in renders)
				ren.sharedMaterial = mat;
		}
		if(countScale)
		{
			List<Material> arr = new List<Material>();
			MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();
			foreach(var ren in renders)
			{
				if(ren.castShadows || ren.receiveShadows)
				{
					Debug.Log("SHAD",ren.gameObject);
					ren.castShadows = ren.receiveShadows = false;
				}
				// Disabled renderers still get shadows turned off above but are left out of the
				// scale log and material count.
				if(!ren.enabled)
					continue;
				if(ren.transform.localScale!=Vector3.one)
				{
					Debug.Log("TRANSFORM scale = "+ren.transform.localScale,ren.gameObject);
				}
				// Shared materials are deduplicated by reference, so three renderers on one
				// material count once.
				if(ren.sharedMaterial!=null && !arr.Contains(ren.sharedMaterial)) 
				{
					arr.Add(ren.sharedMaterial);
					Debug.Log(ren.sharedMaterial.name,ren.gameObject);
				}
			}
			Debug.Log("Count = " + arr.Count);
			// Reset here so the scan runs once per toggle instead of every editor Update.
			countScale = false;
		}
	}
}
