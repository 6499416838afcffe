/// <summary>
/// Mega coin visual that adds nothing to the base visual setup.
/// </summary>
public class Cmp_MegaCoinVisual : Cmp_VisualBase
{
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
    }
}
