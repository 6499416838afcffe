/// <summary>
/// Receives game flow events: level start and end, player finish, and player death start and death.
/// </summary>
public interface IMainThread
{
    void LevelStart();
    void LevelEnd();
    void PlayerDeath();
    void PlayerFinish();
    void PlayerDeathStart();
}
