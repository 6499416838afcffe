/// <summary>
/// A bull man can be killed or made angry, and exposes nothing else.
/// </summary>
public interface IBullMan
{
    void Die();
    void MakeAngry();
}
