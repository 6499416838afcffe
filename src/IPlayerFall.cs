/// <summary>
/// Falling player hooks for movement start and end, landing on the ground, and end.
/// </summary>
public interface IPlayerFall
{
    void MoveStart();
    void MoveEnd();
    void LandGround();
    void End();
}
