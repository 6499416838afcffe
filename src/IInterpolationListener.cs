/// <summary>
/// Notified when an Interpolator ends, with the InterpolationState it reports as ended.
/// </summary>
public interface IInterpolationListener
{
    void InterpolationEnd(InterpolationState state, Interpolator interpolator);
}
