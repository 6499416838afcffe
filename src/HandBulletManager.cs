/*
 * Owns the hand-held bullets: a lazily created instance loaded from a Resources prefab keeps a
 * list of bullet types used as a stack, and the last entry's model is the one shown and fired.
 * Changing ModelType hides every model, detaches the previous one and parents the new one to
 * parentTransform. With ENABLE_BULLETS false, HandBulletCount reads 0 and its setter does nothing,
 * so no listener is notified through it. Model switching through ModelType still happens in
 * AddBullet, RemoveBullet and Fire.
 */
using UnityEngine;
using System.Collections.Generic;
public class HandBulletManager : MonoBehaviour {
    private static HandBulletManager instance = null;
    public const bool ENABLE_BULLETS = false;

    public interface IHandBulletEvents{
        void OnBulletsCountChange(int count);
    }
    private List<IHandBulletEvents> listeners = new List<IHandBulletEvents>();
    /// <summary>
    /// Ignores a listener that is already registered, so each one is notified at most once per
    /// change.
    /// </summary>
    public void AddListener(IHandBulletEvents listener){
        if(!listeners.Contains(listener)){
            listeners.Add(listener);
        }
    }
    public void RemoveListener(IHandBulletEvents listener){
        listeners.Remove(listener);
    }

    public static HandBulletManager Instance{
        get
        {
            if(instance == null)
            {
                // Created on first access and kept for later calls.
                HandBulletManager prefab = (HandBulletManager)Resources.Load("_bulletObjects/HandBulletManager", typeof(HandBulletManager));
                instance = (HandBulletManager)Instantiate(prefab);
            }

            return instance;
        }
    }

    private int handBulletCount;
    public int HandBulletCount{
        get{
            if(!ENABLE_BULLETS)
                return 0;

            return handBulletCount; 
        }
        private set{
            if(!ENABLE_BULLETS)
                return;

            handBulletCount = value;
            // An empty count shows the EMPTY model; otherwise it shows the model for the last
            // stacked type.
            if(handBulletCount == 0){
                ModelType = HandBulletModel.BULLET_MODELS.EMPTY;
            }
            else{
                ModelType = modelsContainer[modelsContainer.Count - 1];
            }
            foreach (IHandBulletEvents listener in listeners){
                listener.OnBulletsCountChange(handBulletCount);
            }
        }
    }

    [SerializeField]
    private HandBulletModel[] handBulletModelPrefabs;
    protected List<HandBulletModel> handBulletModels;

    private HandBulletModel.BULLET_MODELS _modelType;
    public HandBulletModel.BULLET_MODELS ModelType{
        get{
            return _modelType; 
        }
        private set{
            _modelType = value;
            // Every model is deactivated first, so at most one is active afterwards.
            DeactivateAll();
            if(_activeModel != null){
                _activeModel.transform.parent = null;
                _activeModel.transform.localPosition = Vector3.zero;
            }

            // Null when no instantiated model has this type, for example EMPTY if no prefab
            // declares it.
            _activeModel = GetModel(_modelType);
            if(_activeModel != null){
                _activeModel.Activate();
                _activeModel.SetParentTransform(parentTransform);
            }
        }
    }
    private HandBulletModel _activeModel;
    private Transform parentTransform;
    public HandBulletModel ActiveModel{
        get{ 
            return _activeModel; 
        }
    }
    private List<HandBulletModel.BULLET_MODELS> modelsContainer = new List<HandBulletModel.BULLET_MODELS>();

    public void SetActiveModelParentTransform(Transform parent){
        // Stored so that later model switches also attach to this parent.
        parentTransform = parent;
        if(_activeModel != null){
            _activeModel.SetParentTransform(parentTransform);
        }
    }

    public Vector3 GetActiveModelPosition(Vector3 defaultPosition){
        if(_activeModel != null){
            return _activeModel.transform.position;
        }
        return defaultPosition;
    }

    public void AddBullet(HandBulletModel.BULLET_MODELS type, int count = 1)
    {
        // Pushes count copies, so a count of 3 adds three entries of this type.
        for (int i = 0; i < count; ++i) modelsContainer.Add(type);
        ModelType = type;
        if(ActiveModel != null){
            HandBulletCount += count;
            ActiveModel.Collect(count);
        }
    }

    public bool RemoveBullet(HandBulletModel.BULLET_MODELS type){
        // List.Remove drops the earliest matching entry, while the shown model comes from the last
        // entry.
        bool success = modelsContainer.Remove(type);
        if(success){        
            HandBulletCount--;
            GetModel(type).Remove();
            if (modelsContainer.Count > 0){

                ModelType = modelsContainer[modelsContainer.Count - 1];
            }else{
                ModelType = HandBulletModel.BULLET_MODELS.EMPTY;
            }
        }else{
            // A failed removal still switches the display to EMPTY.
            ModelType = HandBulletModel.BULLET_MODELS.EMPTY;
        }
        return success;
    }

    public void Fire(Vector3 velocity, float zCorrection){
        if(modelsContainer.Count == 0){
            ModelType = HandBulletModel.BULLET_MODELS.EMPTY;
            return;
        }

        // The shot goes through ActiveModel; the last entry is then popped and the next one down
        // becomes the active model.
        HandBulletModel.BULLET_MODELS type = modelsContainer[modelsContainer.Count - 1];
        if(ActiveModel != null){
            HandBulletCount--;
            ActiveModel.Fire(velocity, zCorrection);
        }else{
            Debug.LogWarning("bullet model in container is NULL");
        }
        modelsContainer.RemoveAt(modelsContainer.Count - 1);
        if (modelsContainer.Count <= 0)
        {
            ModelType = HandBulletModel.BULLET_MODELS.EMPTY;
        }else{
            type = modelsContainer[modelsContainer.Count - 1];
            ModelType = type;
        }
    }

    /// <summary>
    /// Each prefab is instantiated once and all are hidden until ModelType selects one.
    /// </summary>
    void Awake () {
        if (handBulletModels == null){
            handBulletModels = new List<HandBulletModel>();
            for(int i = 0; i < handBulletModelPrefabs.Length; ++i){
                HandBulletModel model = (HandBulletModel)Instantiate(handBulletModelPrefabs[i]);
                if(model != null){
                    handBulletModels.Add(model);
                    model.OnAwake();
                }else{
                    Debug.LogWarning("Can't instantiate HandBulletModel from " + handBulletModelPrefabs[i]);
                }
            }
            DeactivateAll();
        }
    }


    public HandBulletModel GetModel(HandBulletModel.BULLET_MODELS type){
        if(handBulletModels == null){
            Debug.LogWarning("handBulletModels is NULL");
            return null;
        }
        HandBulletModel result = null;
        // The first match in prefab order wins.
        foreach(HandBulletModel model in handBulletModels){
            if(model.Type == type){
                result = model;
                break;
            }
        }
        return result;      
    }

    private void DeactivateAll(){
        if(handBulletModels == null){
            Debug.LogWarning("handBulletModels is NULL");
            return;
        }

        foreach(HandBulletModel model in handBulletModels){
            model.Deactivate();
        }
    }

    public void Reset(){
         // Writes the backing field directly, so no listener is notified; the EMPTY assignment
         // hides the models.
         handBulletCount = 0;
         ModelType = HandBulletModel.BULLET_MODELS.EMPTY;
        modelsContainer.Clear();
    }
}
