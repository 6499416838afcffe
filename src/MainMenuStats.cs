/*
 * Static values kept outside any scene object, so they outlive scene loads. Both level-pack values
 * start at -1 until assigned; the other values start at their type defaults.
 */
using UnityEngine;

public static class MainMenuStats
{
    private static int lastLevelPack = -1;
    public static bool MainComics
    {
        get;
        set;
    }

    public static int LastLevelPack
    {
        get { return lastLevelPack; }
        set { MainMenuStats.lastLevelPack = value; }
    }

    private static int newLevelPack = -1;
    public static int NewLevelPack
    {
        get { return newLevelPack; }
        set { MainMenuStats.newLevelPack = value; }
    }

    public static LoadingScene SceneToLoad { get; set; }
    public static bool NeediCloud { get; set; }
    public static bool FirstStart { get; set; }
}
