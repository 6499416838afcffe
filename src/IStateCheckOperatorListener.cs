/// <summary>
/// Callback that receives the AStateChecker instance raising a state checker event.
/// </summary>
public interface IStateCheckOperatorListener
{
    void IStateCheckerEvent(AStateChecker checker);
}
