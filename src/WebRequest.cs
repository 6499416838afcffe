/*
 * Runs HTTP GET and POST requests through a singleton on a persistent hidden GameObject. Each call
 * starts a coroutine tagged with the next request id. When the download ends, the listener gets
 * the text or the error together with that id, so callers read RequestID right after the call to
 * know which reply is theirs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WebRequest : MonoBehaviour
{
	public interface IWebRequestListener
	{
		void SuccessResponse(string response, long requestID);
		void ErrorResponse(string error, long requestID);
	}
	
	private static WebRequest instance;
		
	protected static class StaticGameObject
	{
		static GameObject go = null;
		
		public static GameObject gameObject
		{
			get
			{
				if(go == null)
				{
					go = new GameObject();
					DontDestroyOnLoad(go);
				}
				return go;
			}
		}
	}
	
	/// <summary>
	/// Starts at 0 and is pre-incremented for each request, so the first id is 1 and ids do not
	/// repeat within a run.
	/// </summary>
	long requestID;
	
	public static WebRequest Instance
	{
		get
		{
			if(instance == null)
			{
				instance = StaticGameObject.gameObject.GetComponent<WebRequest>();
				if(instance == null)
				{
					instance = StaticGameObject.gameObject.AddComponent<WebRequest>();
				}
			}
			return instance;
		}
	}
	
	public long RequestID
	{
		get
		{
			return requestID;
		}
	}
	
	public WWW GET(string url, IWebRequestListener listener)
	{
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www, listener, ++requestID));
		return www;
	}
	
	
	public WWW POST(string url, Dictionary<string, object> post, IWebRequestListener listener)
	{
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, object> post_arg in post)
		{
			// int values go in as integer fields, and all other values as their ToString text.
			if (post_arg.Value is int)
			{
				form.AddField(post_arg.Key, (int)post_arg.Value);
			}
			else
			{
				form.AddField(post_arg.Key, post_arg.Value.ToString());
			}
		}
		
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(www, listener, ++requestID));
		return www;
	}
	
	public WWW POST(string url, byte[] data, IWebRequestListener listener)
	{
		WWWForm form = new WWWForm();
		WWW www = new WWW(url, data);
		StartCoroutine(WaitForRequest(www, listener, ++requestID));
		return www;
	}
	
	private IEnumerator WaitForRequest(WWW www, IWebRequestListener listener, long requestID)
	{
		yield return www;
		
		// A null error counts as success; with a null listener the outcome is only logged.
		if (www.error == null)
		{
			string response = www.text;
			Debug.Log("WWW OK: " + www.text);
			if (listener != null) listener.SuccessResponse(response, requestID);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
			if (listener != null) listener.ErrorResponse(www.error, requestID);
		}    
	}
}
