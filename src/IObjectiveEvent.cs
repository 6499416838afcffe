/// <summary>
/// Notified with the Objective instance once that objective is reported completed.
/// </summary>
public interface IObjectiveEvent
{
    void ObjectiveCompleated(Objective objective);
}
