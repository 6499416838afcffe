/*
 * Links a loadable prefab to an AssetBundleBuilder that holds its named objects.
 */
using UnityEngine;

public class AssetBundleLinker : MonoBehaviour
{
    public AssetBundleBuilder bundlePreset;
}
