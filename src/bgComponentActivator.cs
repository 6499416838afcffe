/*
 * On initialize, activates this object's tree only when its type is the current background, and
 * moves INFERNO objects whose parent's name lacks Double to a fixed local position.
 */
using UnityEngine;

public class bgComponentActivator : Cmp_VisualBase 
{
    public BackgroundType type;

    #region implemented abstract members of Cmp_Visual

    public override void Initialize (bool firstInit)
    {
        base.Initialize (firstInit);

        base.gameObject.SetActiveRecursively(type == BackgroundController.Instance.CurrentBG);

        if (type == BackgroundType.INFERNO && !base.transform.parent.name.Contains("Double"))
        {
            base.transform.localPosition = new Vector3(-1.416164f, -0.9f, 26.0f);
        }

    }

    #endregion
}
