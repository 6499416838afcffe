/// <summary>
/// Single callback, raised when a special bonus is collected, taking no arguments.
/// </summary>
public interface ISpecialBonusListener
{
    void OnCollect();
}
