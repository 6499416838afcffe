/// <summary>
/// Roper actions: change its scale, start moving, and die.
/// </summary>
public interface IRoper
{
    void ChangeScale();
    void StartMove();
    void Dead();
}
