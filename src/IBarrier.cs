/// <summary>
/// Single hook, called when a barrier falls onto the ground, taking no arguments.
/// </summary>
public interface IBarrier
{
    void FallOnGround();
}
