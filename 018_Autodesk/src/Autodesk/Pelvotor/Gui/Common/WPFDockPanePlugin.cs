// Written from its callers (the plug-ins' WPF dock panes: 008, 013, 014, 024, 026, 030): the base of a dock
// pane plug-in whose pane is a WPF view (UI) over a view model (VM), hosted in a WinForms ElementHost.
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// LoadedInstance is the instance the host loaded (null before it loads and after it unloads), so the
    /// plug-in's other classes reach the pane through it. Help shows the DefaultHelpID topic.
    /// </summary>
    public abstract class WPFDockPanePlugin<T> : DockPanePlugin where T : WPFDockPanePlugin<T>
    {
        protected static T LoadedInstance { get; private set; }

        /// <summary>The view model the view binds to (its DataContext).</summary>
        protected abstract BaseVM VM { get; }

        /// <summary>A new view for the pane.</summary>
        protected abstract FrameworkElement UI { get; }

        protected abstract string DefaultHelpID { get; }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            LoadedInstance = (T)this;
        }

        protected override void OnUnloading()
        {
            if (ReferenceEquals(LoadedInstance, this))
                LoadedInstance = null;
            base.OnUnloading();
        }

        /// <summary>The view, over its view model, in an ElementHost; OnCreateControlPane follows.</summary>
        public override Control CreateControlPane()
        {
            FrameworkElement view = UI;
            view.DataContext = VM;
            var host = new ElementHost { Dock = DockStyle.Fill, Child = view };
            OnCreateControlPane();
            return host;
        }

        /// <summary>Called once the pane's control exists.</summary>
        protected virtual void OnCreateControlPane()
        {
        }

        public override bool TryShowHelp()
        {
            NWHelp.IgnoreHelpRequest = false;
            return NWHelp.ShowHelp(NWHelp.DefaultHelpFile, DefaultHelpID);
        }
    }
}
