/// <summary>
/// Power lifter bag actions: explode, bang, drop, and disable the drop.
/// </summary>
public interface IPowerLifterBag
{
    void Explode();
    void Bang();
    void DisableDrop();
    void Drop();
}
