/*
 * Unity component storing a sprite folder path, texture name, bundle builder and serialized
 * per-sprite records of pivot, scale, uv and vert.
 */
using System;
using UnityEngine;


public class AtlasShoeBoxSettings : MonoBehaviour
{
	public string pathSpriteFolder;
	public string textureName;
	public AssetBundleBuilder assetBundle;

	[SerializeField]
	public SpriteData[] spriteData;


	[Serializable]
	public class SpriteData
	{
		public string name;
		public Vector2 pivot;
		/// <summary>
		/// Defaults to 1 for records made by either constructor.
		/// </summary>
		public float scale = 1f;
		public Vector4 uv;
		public Vector4 vert;

		public SpriteData()
		{
		}

		public SpriteData ( string name )
		{
			this.name = name;
		}

	}
}
