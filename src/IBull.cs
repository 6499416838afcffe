/// <summary>
/// A bull exposes one action, Fly, which takes no arguments and returns nothing.
/// </summary>
public interface IBull
{
    void Fly();
}
