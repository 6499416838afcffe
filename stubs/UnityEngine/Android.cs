// Stand-in for Unity's Java bridge on a machine with no Android device: every call reaches nothing and returns an empty value
// (an object handle that itself reaches nothing, "", 0, false, null); only isNetworkConnected answers this machine's network state.
// A call the game asks of the device (share, photo picker, Keen's events) is logged, as the device would show it; the photo picker answers
// with a blank picture.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static T Empty<T>()
		{
			if (typeof(T) == typeof(string)) return (T)(object)"";
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject();
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("[Android] " + methodName + "(" + string.Join(", ", args) + ")");
			// The photo picker: the picture picked (a blank placeholder) is left where the game reads it, then the script that takes it is told.
			if (methodName == "ShowPhotoAsk")
			{
				System.IO.File.WriteAllBytes(Application.persistentDataPath + "/UserFace.png", new Texture2D(160, 160).EncodeToPNG());
				System.Array.Find(Object.FindObjectsOfType<MonoBehaviour>(), b => b.GetType().GetMethod("ChangeFace", new[] { typeof(string) }) != null)?.SendMessage("ChangeFace", "");
			}
		}
		public T Call<T>(string methodName, params object[] args) { return Empty<T>(); }
		public void CallStatic(string methodName, params object[] args) { Debug.Log("[Android] " + methodName + "(" + string.Join(", ", args) + ")"); }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName == "isNetworkConnected" && typeof(T) == typeof(bool))
				return (T)(object)System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
			return Empty<T>();
		}
		public T Get<T>(string fieldName) { return Empty<T>(); }
		public T GetStatic<T>(string fieldName) { return Empty<T>(); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
