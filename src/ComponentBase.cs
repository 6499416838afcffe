/*
 * Base for components owned by a PlayObject: the public Initialize stores the owner, then passes
 * firstInit to the subclass's own Initialize.
 */
using UnityEngine;

public abstract class ComponentBase : MonoBehaviour
{
    protected PlayObject playObject;

    public void Initialize(PlayObject playObject, bool firstInit)
    {
        this.playObject = playObject;
        this.Initialize(firstInit);
    }

    public PlayObject GetPlayObject()
    {
        return this.playObject;
    }

    public virtual void Deactivate()
    {
    }

    public abstract void Initialize(bool firstInit);
}
