/// <summary>
/// A player riding a bull exposes one action, StartFly, which takes no arguments.
/// </summary>
public interface IPlayerBullRider
{
    void StartFly();
}
