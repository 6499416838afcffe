/// <summary>
/// Callback that receives comics animation events identified only by a string name.
/// </summary>
public interface IComicsListener
{
    void ComicsAnimEvent(string eventName);
}
