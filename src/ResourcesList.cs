using UnityEngine;
using System.Reflection; 
/// <summary>
/// Debug buttons that log loaded textures, GameObjects and materials, search references to the
/// player, and force GC or asset unloading.
/// </summary>
public class ResourcesList : MonoBehaviour {

	string list = string.Empty;

	/// <summary>
	/// Approximate bits per pixel for size estimates. Block-compressed formats report their average
	/// rate, so DXT1 gives 4 and DXT5 gives 8. Any format not listed, including the ATF ones,
	/// counts as 0 and adds nothing to totals.
	/// </summary>
	private int GetBitsPerPixel(TextureFormat format)
	{
		switch (format)
		{
			case TextureFormat.Alpha8: //  Alpha-only texture format, 8 bit integer
				return 8;
			case TextureFormat.ARGB4444: //  A 16 bits/pixel texture format. Texture stores color with an alpha channel.
				return 16;
			case TextureFormat.RGB24:   // A color texture format, 8 bits per channel.
				return 24;
			case TextureFormat.RGBA32:  //  Color with alpha texture format, 8 bits per channel.
				return 32;
			case TextureFormat.ARGB32:  //  Color with alpha texture format, 8 bits per channel.
				return 32;
			case TextureFormat.RGB565:  //  A 16 bit color texture format.
				return 16;
			case TextureFormat.DXT1:    // Compressed color texture format.
				return 4;
			case TextureFormat.DXT5:    // Compressed color with alpha channel texture format.
				return 8;
			
			case TextureFormat.PVRTC_RGB2:  // PowerVR compressed color texture format, 2 bits per pixel.
				return 2;
			case TextureFormat.PVRTC_RGBA2: // PowerVR compressed color with alpha channel texture format, 2 bits per pixel.
				return 2;
			case TextureFormat.PVRTC_RGB4:  // PowerVR compressed color texture format, 4 bits per pixel.
				return 4;
			case TextureFormat.PVRTC_RGBA4: // PowerVR compressed color with alpha channel texture format, 4 bits per pixel.
				return 4;
			case TextureFormat.ETC_RGB4:    // Compressed color texture format.
				return 4;
			
			case TextureFormat.ATC_RGB4:    // Compressed color texture format.
				return 4;
			case TextureFormat.ATC_RGBA8:   // Compressed color with alpha channel texture format.
				return 8;
			
			case TextureFormat.BGRA32:  //  Color with alpha texture format, 8 bits per channel.
				return 32;
			
			case TextureFormat.ATF_RGB_DXT1:  
			case TextureFormat.ATF_RGB_JPG:   
			case TextureFormat.ATF_RGBA_JPG:
				return 0;
		}
		return 0;
	}


	/// <summary>
	/// Estimated memory in bytes. For a 256x256 RGBA32 texture with 2 mips: 256*256*4 + 128*128*4 =
	/// 327680. Textures other than Texture2D and Cubemap count as 0.
	/// </summary>
	private int CalculateTextureSizeBytes(Texture tTexture)
	{
		int tWidth  = tTexture.width;
		int tHeight = tTexture.height;
		if (tTexture is Texture2D)
		{
			Texture2D tTexture2D = tTexture as Texture2D;
			int bitsPerPixel     = GetBitsPerPixel(tTexture2D.format);
			int mipMapCount      = tTexture2D.mipmapCount;
			int mipLevel         = 1;
			int tSize            = 0;
			while (mipLevel <= mipMapCount)
			{
				// Integer division: for formats below 8 bits per pixel a mip smaller than 2 pixels
				// rounds down to 0 bytes.
				tSize += tWidth * tHeight * bitsPerPixel / 8;
				tWidth /= 2;
				tHeight /= 2;
				mipLevel++;
			}
			return tSize;
		}

		if (tTexture is Cubemap)
		{
			Cubemap tCubemap = tTexture as Cubemap;
			int bitsPerPixel = GetBitsPerPixel(tCubemap.format);
			// Six faces, no mip levels counted for cubemaps.
			return tWidth * tHeight * 6 * bitsPerPixel / 8;
		}
		return 0;
	}

	void OnGUI()

	{

		if (GUI.Button(new Rect(10, 50, 100, 64), "Show Tex list"))

		{

			list = string.Empty;

			
			int totalSize = 0;
			int count = 0;

			// FindObjectsOfTypeAll also returns assets that are loaded but not in the scene.
			foreach(Object t in Resources.FindObjectsOfTypeAll(typeof(Texture2D))) 

			{

				var tt = (Texture2D)t;
				int ss = CalculateTextureSizeBytes(tt);

				var kk = string.Format("{0}) name: {1} ({2}; {3}) format: {4} size: {5} bytes\n", count ,  tt.name, tt.width, tt.height, tt.format,ss);

				Debug.Log("texture: " + kk);

				totalSize += ss;

				++count;

			}

			// Only totalSize goes into list; per-texture lines go to the log one by one. Sum is
			// truncated to whole kilobytes.
			list += "\n\ntotal size = "+totalSize/1024+"kb";
			
			Debug.Log("Textures list: " + list);

		}



		if (GUI.Button(new Rect(10, 120, 100, 64), "Show Obj list"))

		{

			list = string.Empty;

			
			int totalSize = 0;
			int count = 0;

			foreach(Object t in Resources.FindObjectsOfTypeAll(typeof(GameObject))) 

			{

				var tt = (GameObject)t;



				var kk = string.Format("{0}) name: {1}\n", count ,  tt.name);

				Debug.Log("texture: " + kk);

				++count;

			}

			list += "\n\ntotal size = "+totalSize/1024+"kb";
			
			Debug.Log("Textures list: " + list);

		}



		if (GUI.Button(new Rect(10, 190, 100, 64), "Show Material list"))

		{

			list = string.Empty;

			
			int totalSize = 0;
			int count = 0;

			foreach(Object t in Resources.FindObjectsOfTypeAll(typeof(Material))) 

			{

				var mm = (Material)t;

				var kk = string.Format("{0}) name: {1} tex: {2}\n", count ,  mm.name, mm.mainTexture != null ? mm.mainTexture.name : "null");

				Debug.Log("texture: " + kk);

				++count;

			}

			list += "\n\ntotal size = "+totalSize/1024+"kb";
			
			Debug.Log("Textures list: " + list);

		}

		if (GUI.Button(new Rect(10, 260, 100, 64), "Find refs")) FindObjectsReferences(GameInfo.GetInstance().Player);  
		
		if (GUI.Button(new Rect(10, 330, 100, 64), "GC Collect")) System.GC.Collect();  

		if (GUI.Button(new Rect(10, 400, 100, 64), "Unload")) Resources.UnloadUnusedAssets();

		if (GUI.Button(new Rect(10, 470, 100, 64), "HS Refresh")) HighscoresStorage.Refresh();
	}
	
	/// <summary>
	/// Logs every loaded object with a field, of any visibility and including static ones, whose
	/// current value equals mb. Reflection over all objects makes this slow.
	/// </summary>
	public static void FindObjectsReferences(Object mb)
	{
	    Object[] allObjects = Resources.FindObjectsOfTypeAll(typeof(Object));
		if (allObjects == null) return;
	
	    foreach (Object obj in allObjects)
	    {
	     
	        FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
	        foreach (FieldInfo field in fields)
	        {
	            if (field.GetValue(obj) == mb)
	            {
	                Debug.Log("Ref [ "+obj.name+"] in field "+field.FieldType.ToString()+" "+field.Name);
				
	            }
	        }
	    }
	}
}
