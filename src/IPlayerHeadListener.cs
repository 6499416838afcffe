/// <summary>
/// Receives a PlayerEmotions value together with an untyped object payload.
/// </summary>
public interface IPlayerHeadListener
{
    void EmotionEvent(PlayerEmotions emotion, object obj);
}
