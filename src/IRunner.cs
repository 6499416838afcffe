/// <summary>
/// Runner contract: run, jump, die, land on ground, and fall onto ground.
/// </summary>
public interface IRunner
{
    void Run();
    void Jump();
    void Die();
    void LandGround();
    void FallOnGround();
}
