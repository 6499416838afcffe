/// <summary>
/// Callback from a material color controller that carries only an integer event ID.
/// </summary>
public interface IMaterialColorControllerListener
{
    void IMaterialColorControllerEvent(int eventID);
}
