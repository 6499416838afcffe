// Written from its callers: loads textures by their Resources path once, keeps them, and lets them go on UnLoad.
using System.Collections.Generic;
using UnityEngine;

public class ImageManager
{
	private static ImageManager instance;

	private readonly Dictionary<string, Texture2D> images = new Dictionary<string, Texture2D>();

	public static ImageManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ImageManager();
			}
			return instance;
		}
	}

	public Texture2D this[string path]
	{
		get
		{
			Texture2D tex;
			if (images.TryGetValue(path, out tex) && tex != null)
			{
				return tex;
			}
			tex = Resources.Load(path, typeof(Texture2D)) as Texture2D;
			if (tex != null)
			{
				images[path] = tex;
			}
			return tex;
		}
	}

	public void UnLoad(string path)
	{
		images.Remove(path);
	}
}
