/// <summary>
/// Callback that receives a background type together with a background event.
/// </summary>
public interface IBackgroundListener
{
	void IBackgroundListenerEvent(BackgroundType bgType, BackgroundEvent bgEvent);
}
