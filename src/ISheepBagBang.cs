/// <summary>
/// Two hooks for the sheep bag bang: starting to fall and landing.
/// </summary>
public interface ISheepBagBang
{
    void StartFall();
    void LandGround();
}
