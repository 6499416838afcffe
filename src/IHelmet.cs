/// <summary>
/// Helmet hooks for the moment it lands and for while it stays grounded.
/// </summary>
public interface IHelmet
{
    void LandGround();
    void OnStayGround();
}
