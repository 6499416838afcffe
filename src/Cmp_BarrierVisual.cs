/*
 * Barrier visual that adds nothing to the base visual's initialization.
 */
using UnityEngine;

public class Cmp_BarrierVisual : Cmp_VisualBase
{
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
    }
}
