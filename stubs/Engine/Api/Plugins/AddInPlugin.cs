// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.AddInPlugin, a plug-in run as one command
// (Execute) that says when it can run (CanExecute).
namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class AddInPlugin : Plugin
    {
        /// <summary>Runs the add-in; 0 is success.</summary>
        public abstract int Execute(params string[] parameters);

        public virtual CommandState CanExecute()
        {
            return new CommandState(true);
        }
    }
}
