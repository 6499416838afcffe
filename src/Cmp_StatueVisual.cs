/// <summary>
/// Статуя. Визуал.
/// </summary>
public class Cmp_StatueVisual : Cmp_VisualBase
{
    /// <summary>
    /// Only forwards to the base visual setup.
    /// </summary>
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
    }
}
