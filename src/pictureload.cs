/*
 * Debug screen of three full-width buttons stacked in thirds. The top one downloads a JPEG from
 * the configured server host and shows it on the UITexture of the scene object named "Texture".
 * The middle one writes newTexture, when set, as a PNG into a folder under persistentDataPath. The
 * bottom one only displays that path as its label. Both actions run as coroutines started from
 * OnGUI.
 */
using System.Collections;

using System.IO;

using UnityEngine;



public class pictureload : MonoBehaviour

{

	

	public GameObject plane = null;

	private WWW www;

	private string filePath;

	private Texture2D newTexture = null;

	void OnGUI() {

	
		
		if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height / 3), "aaa"))
		{
		
			StartCoroutine(GetImage());

		}

		if (GUI.Button(new Rect(0, Screen.height / 3, Screen.width, Screen.height / 3), "bbb"))
		{
		
			StartCoroutine(SaveImage());



		}
		

		if (GUI.Button(new Rect(0, Screen.height * 2 / 3, Screen.width, Screen.height / 3),
			                   Application.persistentDataPath))
		{
		
			
		}

		

	}

	// Use this for initialization

	void Start ()
	{
		
		if (!File.Exists(filePath))
		{
		}

		
	}

	/// <summary>

	/// 下载图片并显示

	/// </summary>

	/// <returns>The image.</returns>

	IEnumerator GetImage()
	{
		
		string url = "http://" + ServerAddress.Host + "/server/images.jpeg";
		www = new WWW(url);
		
		yield return www;
		if (www.isDone)
		{	
			
			// A 4×4 placeholder; LoadImageIntoTexture resizes it to the downloaded image.
			Texture2D txt2d = new Texture2D(4,4, TextureFormat.ARGB32, false);
			www.LoadImageIntoTexture(txt2d);
					
			GameObject.Find("Texture").GetComponent<UITexture>().mainTexture=txt2d;
			Color[] a=new Color[100];
			Color invisible= new Color(1,1,1,0);
			for(int j=0;j<100;j++)
			{
				a[j]=invisible;	
			}
			
			

		}
		
		

	}

	

	/// <summary>

	/// 保存图片

	/// </summary>

	/// <returns>The image.</returns>

	IEnumerator SaveImage()
	{

		yield return new WaitForEndOfFrame();
	    try
	    {
		    // GetFiles throws when the folder does not exist, and the catch then creates it, so
		    // the folder is in place before the write.
		    Directory.GetFiles(Application.persistentDataPath + "/com.pelvitec.game");
		}
		catch (System.Exception e)
		{
		    Debug.Log(e.Data);
		    Directory.CreateDirectory(Application.persistentDataPath + "/com.pelvitec.game");
		}

		if (null != newTexture)
		{
			
			byte[] byt = newTexture.EncodeToPNG();

			// The file name joins today's date with seconds since startup, so saves made on the
			// same day get different names.
			File.WriteAllBytes(Application.persistentDataPath + "/com.pelvitec.game/" + System.DateTime.Today.ToString("yyyyMMdd")
				                         + "time" + Time.time + ".png", byt);
				
		}

	}

}
