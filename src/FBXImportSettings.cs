/*
 * Stores an import option on a component that destroys itself as soon as it wakes at runtime.
 */
using UnityEngine;

public class FBXImportSettings : MonoBehaviour
{
    public enum FBXImportOption
    {
        Default,
        KeyframeRemoved,
        KeyFrame,
        RemoveAnimation,
    }
		
    public FBXImportOption modelAnimImportOption;

    void Awake()
    {
        Destroy(this);
    }
}
