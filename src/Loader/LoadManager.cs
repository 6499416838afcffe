/*
 * Static entry point for scene changes. Every public call first makes sure one LoadManager
 * component exists on a GameObject that is kept across scene loads, then records the scene being
 * left, starts the load and notifies the registered listeners. An async load keeps its
 * AsyncOperation in a static field. The component's Update polls that field, mirrors progress
 * while the loading scene is shown and sends Done when the operation finishes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Loader {
    public class LoadManager : MonoBehaviour {
        public const string LEVEL_SCENE_NAME = "LevelSelectScene";
        public const string GAME_SCENE_NAME = "DefaultScene";
        public const string LOADING_SCENE_NAME = "LoadingScene";
        public const string MAINMENU_SCENE_NAME = "MainMenu";
        public const string MARKET_SCENE_NAME = "GameStorage";

        public static LoadManager Instance { get; private set; }

        public static string lastScene { get; private set; }

        private exSpriteFont loadingText;

        private static AsyncOperation async; //for progress
        private static string sceneToLoad;

        private static List<ILoadManagerListener> listeners = new List<ILoadManagerListener>();

        public static void LoadLevelAsync(string levelName) {
            CreateInstance();

            // The loading scene is never stored as lastScene, so going from MainMenu through
            // LoadingScene to DefaultScene leaves lastScene as MainMenu.
            if (Application.loadedLevelName != LOADING_SCENE_NAME) {
                lastScene = Application.loadedLevelName;
            }

            sceneToLoad = levelName;
            // Update, not this method, sends Done once this operation reports isDone.
            async = Application.LoadLevelAsync(sceneToLoad);
            SendEvent(LoadManagerEvents.Start);
        }

        public static void LoadLevel(string levelName) {
            CreateInstance();

            if (Application.loadedLevelName != LOADING_SCENE_NAME) {
                lastScene = Application.loadedLevelName;
            }

            sceneToLoad = levelName;
            Application.LoadLevel(sceneToLoad);
            SendEvent(LoadManagerEvents.Start);
        }

        public static void AddListener(ILoadManagerListener listener) {
            CreateInstance();

            if (listeners.Contains(listener))
                return;
            listeners.Add(listener);
        }

        public static void RemoveListener(ILoadManagerListener listener) {
            CreateInstance();

            listeners.Remove(listener);
        }

        private static void SendEvent(LoadManagerEvents ev) {
            // n is cached, so it is decremented along with i when a null entry is removed. With
            // [A, null, B], the null is removed at i=1, i steps back to 0 and then forward to 1,
            // where B now sits.
            for (int i = 0, n = listeners.Count; i < n; i++) {
                ILoadManagerListener lm = listeners[i];
                if (lm != null)
                    lm.SceneLoaderEvent(ev, sceneToLoad);
                else {
                    listeners.RemoveAt(i);
                    i--;
                    n--;
                }
            }
        }

        private static void CreateInstance() {
            if (Instance == null) {
                GameObject obj = new GameObject {
                    name = typeof (LoadManager).ToString()
                };
                Instance = obj.AddComponent<LoadManager>();
                DontDestroyOnLoad(Instance);
            }
        }

        /// <summary>
        /// Percentage taken from async.progress, so 0.45 gives 45. It is refreshed only while the
        /// loading scene is the loaded level and keeps its last value otherwise.
        /// </summary>
        public static int progress;

        private void Update() {
            if (async != null) {
                if (Application.loadedLevelName == LOADING_SCENE_NAME)
                    progress = (int)(async.progress * 100f);
                if (async.isDone) {
                    // Clearing async before notifying makes Done fire once per operation.
                    async = null;
                    SendEvent(LoadManagerEvents.Done);
                }
            }
        }

        private void Awake() {
            // Destroys this GameObject when a LoadManager is already registered as Instance.
            if (Instance != null) {
                Destroy(gameObject);
                return;
            }
        }
    }
}
