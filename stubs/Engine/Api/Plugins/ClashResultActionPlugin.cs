// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.ClashResultActionPlugin, a plug-in that Clash
// Detective offers as an action on the selected clash results (BeginExecute, ExecuteAction per result,
// EndExecute).
namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class ClashResultActionPlugin : Plugin
    {
        public virtual void BeginExecute()
        {
        }

        public abstract void ExecuteAction(SavedItem item);

        public virtual void EndExecute()
        {
        }

        public abstract bool CanExecute(SavedItem item);

        public abstract bool SupportsMultipleItems();
    }
}
