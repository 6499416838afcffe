/// <summary>
/// Sheep-riding player: run, jump, die, land, fall in holes, collide by tag, and change to the
/// player.
/// </summary>
public interface IPlayerSheepRider
{
    void Run();
    void Jump();
    void Die();
    void LandGround();
    void ChangeToPlayer();
    void InHole();
    void CollisionWith(string tag, bool isJumpDown);
}
