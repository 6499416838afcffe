/// <summary>
/// Player character contract covering creation, running, jumping and landing, death with or without
/// a killer PlayObject, collisions by tag, timed invulnerability, holes and generic events.
/// </summary>
public interface IPlayer
{
	void Created();
    void Run();
    void Jump();
    void Die();
    void DieOf(PlayObject killer);
    void LandGround();
    void Levitation();
    void CollisionWith(string tag, bool isJumpDown);
    void Invulnerable(float time);
    void PlayerEvent(EPlayerEvent plEvent, object obj);
    void InHole();
}
