/// <summary>
/// Lets an instance be tested as a bool: true exactly when the reference is not null.
/// </summary>
public class Nullable
{
    public Nullable ()  {}
    public static implicit operator bool(Nullable o)
    {
        return !(o == null);
    }
}
