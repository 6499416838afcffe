/// <summary>
/// Callback for a Cmp_BattleGermesGame battle event plus an untyped data object the receiver must
/// cast.
/// </summary>
public interface IBattleGermesListener
{
    void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data);
}
