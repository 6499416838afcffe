/// <summary>
/// Timer display that takes ticks as whole seconds and can be hidden.
/// </summary>
public interface IBullTimer
{
    void TickTime(int seconds);
    void Hide();
}
