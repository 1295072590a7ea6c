// Written from its callers (the plug-ins' ribbon commands that show a dock pane: 005, 008, 013, 014, 023,
// 024, 026, 027, 032): an add-in that shows or hides the dock pane plug-in DockPanePluginID names.
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// Execute loads the pane when needed and toggles it (a pane it shows becomes the active one); the
    /// command is checked while the pane is visible. Where the pane's plug-in cannot be found, the command
    /// is named FallbackDockPanePluginName.
    /// </summary>
    public abstract class DockPaneRibbonCommand : AddInPlugin
    {
        /// <summary>The pane plug-in's id, Name.DeveloperId.</summary>
        protected abstract string DockPanePluginID { get; }

        protected abstract string FallbackDockPanePluginName { get; }

        protected abstract string DefaultHelpID { get; }

        protected DockPanePluginRecord DockPaneRecord
        {
            get { return Autodesk.Pelvotor.Api.Application.Plugins.FindPlugin(DockPanePluginID) as DockPanePluginRecord; }
        }

        /// <summary>1 when the pane cannot be loaded; else 0.</summary>
        public override int Execute(params string[] parameters)
        {
            DockPanePluginRecord record = DockPaneRecord;
            DockPanePlugin pane = record != null ? record.TryLoadPlugin() as DockPanePlugin : null;
            if (pane == null)
                return 1;
            bool visible = !pane.Visible;
            if (visible)
                pane.ActivatePane();
            else
                pane.Visible = false;
            OnExecute(visible);
            return 0;
        }

        /// <summary>Called after Execute showed (visible) or hid the pane.</summary>
        protected virtual void OnExecute(bool visible)
        {
        }

        public override CommandState CanExecute()
        {
            DockPanePluginRecord record = DockPaneRecord;
            var state = new CommandState(record != null && record.IsEnabled);
            DockPanePlugin pane = record != null ? record.LoadedPlugin as DockPanePlugin : null;
            state.IsChecked = pane != null && pane.Visible;
            state.OverrideDisplayName = record != null ? record.DisplayName : FallbackDockPanePluginName;
            return state;
        }

        public override bool TryShowHelp()
        {
            NWHelp.IgnoreHelpRequest = false;
            return NWHelp.ShowHelp(NWHelp.DefaultHelpFile, DefaultHelpID);
        }
    }
}
