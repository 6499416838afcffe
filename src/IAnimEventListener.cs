/// <summary>
/// Callback pair for a named animation event and an animation cycle, each passed a ModelSheme.
/// </summary>
public interface IAnimEventListener
{
	void AnimEvent(string eventName, ModelSheme mdScheme);
	void AnimCycleEvent(string animName, ModelSheme mdScheme);
}
