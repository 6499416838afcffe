/*
 * Looks up audio clips by name, or picks a random clip from a folder, using serialized tables.
 * names lines up index for index with foldersSounds. Folder i owns the run of foldersFileCount[i]
 * clips that starts at folderOffset[i] in foldersSounds. Missing names and folder paths give null
 * or -1.
 */
using UnityEngine;
using System;


public sealed class SoundsManager : ResourcesManager
{
    [SerializeField]
    private string[] names = null;
    [SerializeField]
    private string[] folders = null;
    [SerializeField]
    private int[] foldersFileCount = null;
    [SerializeField]
    private int[] folderOffset = null;
    [SerializeField]
    private AudioClip[] foldersSounds = null;

    public string[] Folders
    { // используется панелькой SoundsManagerPanel
        get {
            return folders;
        }
    }

    /// <summary>
    /// Exact, case-sensitive match; the first matching folder wins.
    /// </summary>
    public int GetFolderIndex(string folderPath)
    { // используется SoundsManagerPanel и SoundManager
        if(folders == null) {
            return -1;
        }
        for(int i = 0; i < folders.Length; i++) {
            if(folders[i] == folderPath) {
                return i;
            }
        }
        return -1;
    }

    public AudioClip GetRandomClipFromFolder(string folderPath)
    { // используется SoundsManager
        int folderIndex = GetFolderIndex(folderPath);
        return GetRandomClipFromFolder(folderIndex);
    }

    public AudioClip GetRandomClipFromFolder(int folderIndex)
    { // используется SoundsManager
        if(folderIndex < 0 || folderIndex >= folders.Length) {
            return null;
        }
        if(foldersFileCount[folderIndex] <= 0) {
            return null;
        }
        try {
            // Random.Range with ints excludes the upper bound, so offset 4 and count 3 picks index
            // 4, 5 or 6. The catch returns null if foldersSounds is shorter than the offsets
            // imply.
            int index = folderOffset[folderIndex] + UnityEngine.Random.Range(0, foldersFileCount[folderIndex]);
            return foldersSounds[index];
        }
        catch {
            return null;
        }
    }

    public int GetFilesCountInFolder(int folderIndex)
    { // используется SoundsManagerPanel
        // -1 marks an invalid index or a missing table, distinct from a real count of 0.
        if(folderIndex < 0 || foldersFileCount == null || folderIndex >= foldersFileCount.Length) {
            return -1;
        }
        return foldersFileCount[folderIndex];
    }


    public int GetFilesCountInFolder(string folderName)
    { // используется SoundsManagerPanel
        int folderIndex = GetFolderIndex(folderName);
        return GetFilesCountInFolder(folderIndex);
    }

    public AudioClip this[string name]
    { // используется много где
        get {
            try {
                // IndexOf gives -1 for an unknown name, and indexing with -1 throws, which the
                // catch turns into null; a null names table is handled the same way.
                return foldersSounds[(Array.IndexOf(names, name))];
            }
            catch {
                return null;
            }
        }
    }

    /// <summary>
    /// Статическая ссылка на текущий вариант реализации интерфейса РесурсМанеджера
    /// </summary>
    public static new SoundsManager Instance { // используется SoundManager, GameManager, FirstScreen
        // Same lookup order as ScenesManager.Instance: the ResourcesController copy first, then a
        // lookup by name.
        get
        {
            ResourcesController mainController = ResourcesController.Instance;
            if (mainController != null)
            {
                SoundsManager manager = mainController.GetInstance<SoundsManager>();
                if (manager != null)
                {
                    return manager;
                }
            }
            return (SoundsManager)ResourcesManager.GetInstance("SoundsManager");
        }
    }

    public SoundsManager()
    {
        RootPath = "_sounds/";
        // Also asks the base class to load every resource on Awake.
        needLoadAllResourcesOnAwake = true;
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }
}
