/// <summary>
/// A power lifter that can only die or stay, with no arguments.
/// </summary>
public interface IPowerLifter
{
    void Die();
    void Stay();
}
