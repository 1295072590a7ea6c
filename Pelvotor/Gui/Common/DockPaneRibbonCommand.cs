// The program's own missing class DockPaneRibbonCommand (no file held it), written from its callers
// (the commands that open the plug-ins' dock panes: rendering, appearance profiler, clash, scripter,
// animator, vault, BIM 360 views): an add-in whose command shows the dock pane named by
// DockPanePluginID, or hides it when it shows, and is checked while the pane shows. The command is
// named after the pane, or FallbackDockPanePluginName when the pane cannot be had; F1 shows
// DefaultHelpID.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Gui.Common
{
    public abstract class DockPaneRibbonCommand : AddInPlugin
    {
        /// <summary>The id (Name.DeveloperId) of the dock pane plug-in the command shows.</summary>
        protected abstract string DockPanePluginID { get; }

        /// <summary>The command's name when the dock pane plug-in cannot be had.</summary>
        protected abstract string FallbackDockPanePluginName { get; }

        protected virtual string DefaultHelpID
        {
            get { return null; }
        }

        /// <summary>Called after the pane was shown (true) or hidden (false).</summary>
        protected virtual void OnExecute(bool visible)
        {
        }

        private DockPanePluginRecord PaneRecord
        {
            get { return Application.Plugins.FindPlugin(DockPanePluginID) as DockPanePluginRecord; }
        }

        /// <summary>Shows the pane (and makes it the active one) or hides it; 0 when done, -1 when the pane cannot be had.</summary>
        public override int Execute(params string[] parameters)
        {
            var record = PaneRecord;
            var pane = record != null && record.IsEnabled ? record.TryLoadPlugin() as DockPanePlugin : null;
            if (pane == null)
                return -1;
            bool visible = !pane.Visible;
            if (visible)
                pane.ActivatePane();
            else
                pane.Visible = false;
            OnExecute(visible);
            return 0;
        }

        public override CommandState CanExecute()
        {
            var record = PaneRecord;
            var state = new CommandState(record != null && record.IsEnabled);
            var pane = record == null ? null : record.LoadedPlugin as DockPanePlugin;
            state.IsChecked = pane != null && pane.Visible;
            state.OverrideDisplayName = record != null ? record.DisplayName : FallbackDockPanePluginName;
            return state;
        }

        public override bool TryShowHelp()
        {
            return DefaultHelpID != null && NWHelp.ShowHelp(NWHelp.DefaultHelpFile, DefaultHelpID);
        }
    }
}
