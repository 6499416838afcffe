/*
 * Shares a screenshot through Android. Click starts a coroutine that captures the rendered screen
 * as a PNG and saves it under persistentDataPath with a random name. It then calls a Java method
 * on the current Unity activity, passing that file name, a fixed title and text that embeds the
 * saved survival score.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MKWeiboButton : LBButton {
	public override void Click(){
		Out();
		StartCoroutine(TakeShot());
	}
	
	IEnumerator TakeShot() 
	{
	    // Waiting for the end of the frame lets ReadPixels copy the finished frame instead of a
	    // partly drawn one.
	    yield return new WaitForEndOfFrame();
	    int width = Screen.width;
	    int height = Screen.height;
	    Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
	    tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
	    tex.Apply();
	    byte[] bytes = tex.EncodeToPNG();
	    Destroy(tex);
		// Random.Range with int bounds excludes the maximum, so names run from SHSS0.png to
		// SHSS100499.png and can repeat.
		string name = "SHSS" + UnityEngine.Random.Range(0, 100500).ToString() + ".png";
		string pathToImage = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, name);
		System.IO.File.WriteAllBytes(pathToImage,bytes);
		// The score is read from the prefs key built from LEVEL_SURVIVAL, "/" and 0, with 0 as the
		// default.
		ShareScreen(name,"天天跳羊羊","看起来温顺可爱的绵羊居然是毁灭世界的罪魁祸首！ 而唯一可以拯救这个世界的英雄珀尔修斯居然是一个穿着裤衩的大叔！体验最恶搞的跑酷！《天天跳羊羊》我的成绩是"+ PlayerPrefsWrapper.GetInt(Constants.LEVEL_SURVIVAL + "/" + 0, 0) +"！快来挑战我吧！下载地址:http://www.sheep-jump.example/index.html");
	}
	
	/// <summary>
	/// Only the bare file name is sent to the Java side, not the full path that the file was
	/// written to.
	/// </summary>
	public void ShareScreen(string name,string title,string text){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ShareWeiBo",title,text,name);
	}
	
	public void SetScale(float scale){
		
	}
	
	public void SetBadgeValue(float f){
		
	}

	public override void Down(){
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Out() {
		transform.localScale = Vector3.one;
	}
}
