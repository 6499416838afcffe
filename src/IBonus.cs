/// <summary>
/// Bonus contract covering activation, deactivation, an update hook, and pulse or normal scale
/// visuals.
/// </summary>
public interface IBonus
{
    void ActivateBonus();
    void OnDeactivate();
    void Pulse();
    void SetNormalScale();
    void OnUpdate();
}
