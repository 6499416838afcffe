/// <summary>
/// Sheep corpse hooks for creation, falling, dying, landing, and staying on the ground.
/// </summary>
public interface ISheepCorpse
{
    void Created();
    void Fall();
    void Die();
    void LandGround();
    void StayOnGround();
}
