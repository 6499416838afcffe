/*
 * Holds groups of Unity objects assigned in the Inspector and looks one up by name. It asks each
 * group in array order and returns the first match, or null when no group has it.
 */
using UnityEngine;

public class AssetBundleBuilder : MonoBehaviour
{
    [SerializeField]
    private AssetBundleInfo[] assetsForBuild;

    public Object GetObjectByName(string objName)
    {
        Object returnObj = null;

        for (int i = 0; i < assetsForBuild.Length; i++)
        {
            returnObj = assetsForBuild[i].GetObjectByName(objName);
            if (returnObj != null)
            {
                return returnObj;
            }
        }

        return null;
    }

    [System.Serializable]
    private class AssetBundleInfo
    {
        public Object[] objects;

        public Object GetObjectByName(string objName)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                // An exact, case-sensitive match on the object's name, so duplicates resolve to
                // the earliest entry.
                if (objects[i].name == objName)
                {
                    return objects[i];
                }
            }

            return null;
        }
    }
}
