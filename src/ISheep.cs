/// <summary>
/// Sheep actions: run, jump, die, land on ground, and be ridden.
/// </summary>
public interface ISheep
{
    void Run();
    void Jump();
    void Die();
    void LandGround();
    void Ride();
}
