/*
 * Scene loader listener and its two events, Start and Done, each reported with a scene name.
 */
using Loader;

namespace Loader
{
    public interface ILoadManagerListener
    {
        void SceneLoaderEvent(LoadManagerEvents ev, string sceneName);
    }
    
    public enum LoadManagerEvents
    {
        Start,
        Done
    }
}
