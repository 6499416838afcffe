/*
 * Lists the scene prefabs held by the inherited resource manager, filtered by path. Each list
 * property walks every resource name, loads those whose path contains a marker folder, and keeps
 * the ones carrying a SceneInfo. A new array is built on every access. Instance prefers the copy
 * registered with ResourcesController and falls back to a lookup by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;


public sealed class ScenesManager : ResourcesManager
{
    private float lastTime = 0;

    /// <summary>
    /// Получить список игровых сцен Survival
    /// </summary>
    public SceneInfo[] SurvivalScenes
    {
        get
        {
            // Matching is a case-sensitive substring test, so any path containing _survival/
            // counts, at any depth.
            List<SceneInfo> scenes = new List<SceneInfo>();
            for(int i = 0; i < ResourcesCount; i++)
            {
                string resourceName = ResourceName(i);
                if(!resourceName.Contains("_survival/"))
                {
                    continue;
                }
                // A failure for one resource is swallowed, including a load result that is not a
                // GameObject and fails the cast, so the rest of the list is still built.
                try
                {
                    GameObject obj = (GameObject)LoadResource(resourceName);
                    if (obj != null)
                    {
                        SceneInfo info = obj.GetComponent<SceneInfo>();
                        if (info != null)
                        {
                            scenes.Add(info);
                        }
                    }
                }
                catch(Exception)
                {
                    
                }

            }
            return scenes.ToArray();
        }
    }
    
    /// <summary>
    /// Получить список игровых сцен с овечками Survival
    /// </summary>
    public SceneInfo[] SurvivalScenesSheepLine
    {
        get
        {
            List<SceneInfo> scenes = new List<SceneInfo>();
            for (int i = 0; i < ResourcesCount; i++)
            {
                string resourceName = ResourceName(i);
                if (!resourceName.Contains("_survival/"))
                {
                    continue;
                }
                try
                {
                    GameObject obj = (GameObject)LoadResource(resourceName);
                    if (obj != null)
                    {
                        SceneInfo info = obj.GetComponent<SceneInfo>();
                        if (info != null)
                        {
                            // Same scan as SurvivalScenes, but only scenes flagged SheepRider are
                            // kept.
                            if (info.SheepRider)
                            {
                                scenes.Add(info);
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }

            }
            return scenes.ToArray();
        }
    }
    
    /// <summary>
    /// Получить список игровых сцен Levels
    /// </summary>
    public SceneInfo[] LevelScenes
    {
        get
        {
            List<SceneInfo> scenes = new List<SceneInfo>();
            for (int i = 0; i < ResourcesCount; i++)
            {
                string resourceName = ResourceName(i);
                // Same scan as SurvivalScenes, for paths containing _missions/.
                if (!resourceName.Contains("_missions/"))
                {
                    continue;
                }
                try
                {
                    GameObject obj = (GameObject)LoadResource(resourceName);
                    if (obj != null)
                    {
                        SceneInfo info = obj.GetComponent<SceneInfo>();
                        if (info != null)
                        {
                            scenes.Add(info);
                        }
                    }
                }
                catch (Exception)
                {

                } 

            }
            return scenes.ToArray();
        }
    }

    /// <summary>
    /// Статическая ссылка на текущий вариант реализации интерфейса РесурсМанеджера
    /// </summary>
    public static new ScenesManager Instance  
    {
        get
        { 
            // With no controller, or nothing registered in it, the lookup by name is used; its
            // result is cast, and the cast throws if the object is some other type.
            ResourcesController mainController = ResourcesController.Instance;
            if (mainController != null)
            {
                ScenesManager manager = mainController.GetInstance<ScenesManager>();
                if (manager != null)
                {
                    return manager;
                }
            }
            return (ScenesManager)ResourcesManager.GetInstance("ScenesManager");
        }
    }

    public ScenesManager()
    {
        // Resource paths for this manager are rooted at _scenes/.
        RootPath = "_scenes/";
    }
}
