/// <summary>
/// Flying sheep hooks for being freed, starting to fall, and landing on ground.
/// </summary>
public interface ISheepFly
{
    void Free();
    void LandGround();
    void StartFall();
}
