// Stand-in for Unity's Application: level loading through the host's scene table, data folders and platform set by the host.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		internal static int s_LoadedLevel = -1;
		static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static string dataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-app");
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}
		/// <summary>
		/// Always true here, unlike Unity, where it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get { return s_LoadedLevel; } }
		public static string loadedLevelName { get { return s_LoadedLevel < 0 ? "" : StandIn.Scenes[s_LoadedLevel].Key; } }

		public static void LoadLevel(int index) { StandIn.RequestLoad(index, false, null); }
		public static void LoadLevel(string name) { StandIn.RequestLoad(StandIn.SceneIndex(name), false, null); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			StandIn.RequestLoad(index, false, op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(StandIn.SceneIndex(name)); }

		/// <summary>
		/// Only logs the address, unlike Unity, which opens it in the browser or handling app.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			StandIn.Quit();
		}
	}
}
