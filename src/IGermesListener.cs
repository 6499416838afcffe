/// <summary>
/// Callback that receives a GermesState together with an untyped object payload.
/// </summary>
public interface IGermesListener
{
    void GermesEvent(GermesState germesState, object obj);
}
