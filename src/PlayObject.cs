/*
 * Base class for pooled game objects. Serialized settings expose a buffer size, flags for creating
 * an object when the buffer is empty or creating an alternative one, and that alternative's name.
 * GetKeyName supplies each subclass's key. InitializeWithComponents and DeactivateWithComponents
 * bracket each use. The first activates the object and initializes it and its ComponentBase
 * children. The second destroys anything added at runtime, deactivates the children and then the
 * object itself. Invulnerability and deactivation timers are kept as absolute Time.time values.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PlayObject : MonoBehaviour {

    [SerializeField]
    private int m_bufferSize;
    [SerializeField]
    private bool m_createIfBufferIsEmpty = true;

    [SerializeField]
    private bool m_alternativeObjectCreate = true;
    [SerializeField]
    private string m_alternativeObjectName = "_obstacles/MegaCoin";

    public bool CreateIfBufferIsEmpty {
        get { return m_createIfBufferIsEmpty; }
    }

    public bool AlternativeObjectCreate {
        get { return m_alternativeObjectCreate; }
    }

    public string AlternativeObjectName {
        get { return m_alternativeObjectName; }
    }

    public abstract string GetKeyName();

    private float m_deactivateTime;

    private List<ComponentBase> m_runtimeComponent;
    private List<Transform> m_runtimeChildComponent;

    private float m_invulnerableEnd;

    private int oldLayer = -100500;

    public void SetInvulnerableTime(float time) {
        // Stores an absolute end time. The Cover child, when present, is shown only for durations
        // of 0.5 s or more, though invulnerability applies for any duration.
        m_invulnerableEnd = Time.time + time;

        Transform tr = transform.FindChild("Cover");
        if (tr != null && time >= 0.5f) {
            tr.GetComponent<Cover>().setVisible(time);
        }
    }

    public bool IsInvulnerable() {
        return Time.time < m_invulnerableEnd;
    }

    public void SetDeactivateTime(float time) {
        // Absolute time, so a time of 2 at Time.time 10 stores 12.
        m_deactivateTime = time + Time.time;
    }

    public float GetDeactivateTime() {
        return m_deactivateTime;
    }

    public int GetBufferSize() {
        return m_bufferSize;
    }

    private ComponentBase[] m_componentsInChildren;

    public void InitializeWithComponents(bool firstInit, bool activate = true) {
        // Children are looked up only on the first init and then reused, so ComponentBase objects
        // added under this object later are not in the cached array.
        if (firstInit)
            m_componentsInChildren = GetComponentsInChildren<ComponentBase>();
     
        if (activate)
            gameObject.SetActiveRecursively(true);

        // The order is the subclass Initialize, then each child component, then
        // InitializeComplete, so the last hook sees every cached component initialized.
        Initialize(firstInit);

        if (m_componentsInChildren != null) {
            foreach (ComponentBase ICI in m_componentsInChildren)
                ICI.Initialize(this, firstInit);
        }
        InitializeComplete();
    }

    public void DeactivateWithComponents() {
        // Runtime additions are destroyed rather than pooled, so a reused object starts each life
        // without them.
        if (m_runtimeComponent != null) {
            foreach (ComponentBase ICI in m_runtimeComponent) {
                Destroy(GetComponent(ICI.GetType()));
            }
            m_runtimeComponent = null;
        }

        if (m_runtimeChildComponent != null) {
            foreach (Transform ICI in m_runtimeChildComponent) {
                Destroy(ICI.gameObject);
            }
            m_runtimeChildComponent = null;
        }

        foreach (ComponentBase ICI in m_componentsInChildren) {
            ICI.Deactivate();
        }

        Deactivate();

        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Returns early when the value is unchanged. Only values 0 to 31, Unity's layer range, are
    /// applied to the colliders in this hierarchy, but the value is remembered either way.
    /// </summary>
    public void SetLayer(int layerMask) {
        if (oldLayer == layerMask)
            return;
        oldLayer = layerMask;

        if (layerMask >= 0 && layerMask < 32) {
            Collider[] colliders = GetComponentsInChildren<Collider>();
            for (int i = 0, n = colliders.Length; i < n; i++) {
                colliders[i].gameObject.layer = layerMask;
            }
        }
    }

    public ComponentBase AddComponentBase(Transform prefab) {
        if (m_runtimeChildComponent == null)
            m_runtimeChildComponent = new List<Transform>();

        ComponentBase component = ((Transform)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity)).GetComponent<ComponentBase>();
        component.Initialize(this, false);
        // Parented to this object's parent, which makes it a sibling, and tracked so deactivation
        // destroys it.
        component.transform.parent = transform.parent;

        m_runtimeChildComponent.Add(component.transform);
        return component;
    }

    public ComponentBase AddComponentBase(System.Type iCompClass) {
        if (m_runtimeComponent == null)
            m_runtimeComponent = new List<ComponentBase>();

        ComponentBase component = (ComponentBase) gameObject.AddComponent(iCompClass);
        component.Initialize(this, false);
        m_runtimeComponent.Add(component);

        return component;
    }

    public virtual void Initialize(bool firstInit) { }
    public virtual void InitializeComplete() { }

    public virtual void Play() { }
    public virtual void KillPlayObject() { }
    public virtual void Deactivate() { }

    public virtual bool ChanceToCreate {
        get { return true; }
    }

    Transform playTransform;
    /// <summary>
    /// Caches the transform after the first access.
    /// </summary>
    public Transform PlayTransform {
        get {
            if (playTransform != null)
                return playTransform;
            return playTransform = this.transform;
        }
    }
}
