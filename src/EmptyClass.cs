/// <summary>
/// Declares a public class that has no fields, properties or methods.
/// </summary>
public class EmptyClass
{
}
