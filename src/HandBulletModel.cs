/*
 * Base for a bullet model that HandBulletManager creates once and drives through the abstract
 * hooks. Awake caches the transform, and SetParentTransform snaps the model to its new parent's
 * origin.
 */
using UnityEngine;

public abstract class HandBulletModel : MonoBehaviour {

    public enum BULLET_MODELS{
        EMPTY,
        HAPPY_SHEEP
    }

    protected Transform selfTransform;

    [SerializeField]
    protected BULLET_MODELS type = BULLET_MODELS.EMPTY;
    public BULLET_MODELS Type{
        get{return type;}
    }

    public abstract void OnAwake();
    public abstract void Activate();
    public abstract void Deactivate();
    public abstract void Collect(int count);
    public abstract void Remove();
    public abstract void Fire(Vector3 velocity, float zCorrection);

    void Awake(){
        selfTransform = transform;
    }

    public void SetParentTransform(Transform parent){
        selfTransform.parent = parent;
        selfTransform.localPosition = Vector3.zero;
    }
}
