// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.EventWatcherPlugin, a plug-in the host loads at
// start (OnLoaded: where it hooks the application's events) and lets go at shut-down (OnUnloading).
namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class EventWatcherPlugin : Plugin
    {
        public new virtual void OnLoaded()
        {
        }

        public new virtual void OnUnloading()
        {
        }

        internal override void NotifyLoaded()
        {
            OnLoaded();
        }

        internal override void NotifyUnloading()
        {
            OnUnloading();
        }
    }
}
