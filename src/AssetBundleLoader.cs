/*
 * Loads named objects from asset bundles for callers, who describe the bundle and the item names
 * in a BundleReceiver and then call Load. One lazily created loader object runs a coroutine that
 * downloads the bundle from the app's packaged assets. The coroutine loads each item
 * asynchronously into the receiver's slots, unloads the bundle and invokes OnDone. The receiver's
 * LoadingNeed flag is shared state: it is set when loading starts and cleared to cancel or after a
 * failed download, and it decides whether OnDone runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class AssetBundleLoader : MonoBehaviour
{
    public class BundleReceiver
    {
        public struct BundleItem
        {
            public UnityEngine.Object obj;
            public string name;
        }

        public string bundleName;
        public BundleItem[] items;
        public Action OnDone;

        public BundleReceiver(string _bundleName, string[] _items, Action _OnDone)
        {
            bundleName = _bundleName;
            items = new BundleItem[_items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                items[i].name = _items[i];
                items[i].obj = null;
            }

            OnDone = _OnDone;
        }

        public bool LoadingNeed { get; set; }

        /// <summary>
        /// Clearing LoadingNeed stops a running load before its next item and keeps that load's
        /// OnDone from firing.
        /// </summary>
        public void DestroyAll()
        {
            LoadingNeed = false;
            foreach (var item in items)
            {
                if (item.obj != null)
                {
                    DestroyImmediate(item.obj, true);
                }
            }
        }

        public void Load()
        {
            // While LoadingNeed is true, because a load is in progress or finished, OnDone is
            // called at once instead of starting another load.
            if (LoadingNeed == false)
            {
                AssetBundleLoader.CreateInstance().LoadBundle(this);
            }
            else
            {
                OnDone();
            }
        }
    }

    private static AssetBundleLoader loader = null;
    /// <summary>
    /// Creates the loader GameObject on first use; later calls return the same component.
    /// </summary>
    public static AssetBundleLoader CreateInstance()
    {
        if(loader == null)
        {
            GameObject go = new GameObject("AssetBundleLoader");
            loader = go.AddComponent<AssetBundleLoader>();
        }

        return loader;
    }

    public void LoadBundle(BundleReceiver receiver)
    {
        if(receiver.OnDone == null)
        {
            Debug.LogWarning("No callback in receiver. Exit.");
            return;
        }

        // Set before the coroutine starts so that Load and DestroyAll see the load as active.
        receiver.LoadingNeed = true;
        StartCoroutine(LoadBundleStreamingAssets(receiver));
    }

    private void LoadBundlePreset(BundleReceiver receiver)
    {
        AssetBundleLinker linker = (AssetBundleLinker)Resources.Load(receiver.bundleName, typeof(AssetBundleLinker));
        for (int i = 0; i < receiver.items.Length; i++)
        {
            receiver.items[i].obj = linker.bundlePreset.GetObjectByName(receiver.items[i].name);
        }

        receiver.OnDone();
    }

    private IEnumerator LoadBundleStreamingAssets(BundleReceiver receiver)
    {
        string path = string.Empty;

        // This is the Android APK path form with spaces escaped; bundle "ui" becomes
        // ...!/assets/ui.unity3d.
        path = "jar:file://" + Application.dataPath.Replace(" ", "%20") + "!/assets/";

        path += (receiver.bundleName + ".unity3d");
        // The bundle cache is cleared first, so the version 1 request is not served from an
        // earlier cached copy.
        Caching.CleanCache();
        WWW www = WWW.LoadFromCacheOrDownload(path, 1);
        while (!www.isDone)
        {
            yield return www;
        }

        if (www.isDone)
        {
            AssetBundle bundle = www.assetBundle;
            if (bundle == null)
            {
                www.Dispose();
                // On a failed load, the flag is reset so a later Load retries, and done is
                // reported only if the load was not cancelled.
                if (receiver.LoadingNeed)
                {
                    receiver.LoadingNeed = false;
                    receiver.OnDone();
                }
                yield break;
            }
            yield return StartCoroutine(LoadBundle(receiver, bundle));
            www.Dispose();
		}
    }

    IEnumerator LoadBundle(BundleReceiver receiver, AssetBundle bundle)
    {
        for (int i = 0, l = receiver.items.Length; i < l; i++)
		{
            if (!receiver.LoadingNeed)
            {
                break;
            }

            AssetBundleRequest request = bundle.LoadAsync(receiver.items[i].name, typeof(UnityEngine.Object));

            while (!request.isDone)
            {
                yield return request;
            }

            UnityEngine.Object t = request.asset;
            receiver.items[i].obj = t;
        }

        // Unload(false) frees the bundle but keeps the objects already loaded into the receiver.
        bundle.Unload(false);

        if(receiver.LoadingNeed)
        {
            receiver.OnDone();
        }
    }
}
