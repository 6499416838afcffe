/// <summary>
/// Main menu button that can be shown, hidden, scaled, and given a float badge value.
/// </summary>
public interface IMainMenuButton
{
    void Show();
    void Hide();
    void SetScale(float scale);
    void SetBadgeValue(float f);
}
