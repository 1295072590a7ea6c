// The program's own missing class WPFDockPanePlugin<T> (no file held it), written from its callers
// (the WPF dock panes of the plug-ins: rendering, appearance profiler, takeoff, vault, multi-sheet
// search, BIM 360 views): a dock pane plug-in whose pane is a WPF view (UI) bound to its view model
// (VM), hosted in the main window's pane through an ElementHost; the loaded instance is kept for the
// pane's other classes (LoadedInstance), and F1 shows the pane's help topic (DefaultHelpID).
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Common
{
    public abstract class WPFDockPanePlugin<T> : DockPanePlugin where T : WPFDockPanePlugin<T>
    {
        /// <summary>The instance the host loaded; null before it loads and after it unloads.</summary>
        protected static T LoadedInstance { get; private set; }

        /// <summary>The view model the pane's view binds to.</summary>
        protected abstract BaseVM VM { get; }

        /// <summary>The pane's view.</summary>
        protected abstract FrameworkElement UI { get; }

        /// <summary>The help topic of the pane.</summary>
        protected virtual string DefaultHelpID
        {
            get { return null; }
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            LoadedInstance = (T)this;
        }

        protected override void OnUnloading()
        {
            if (LoadedInstance == this)
                LoadedInstance = null;
            base.OnUnloading();
        }

        /// <summary>Called before the pane's control is made.</summary>
        protected virtual void OnCreateControlPane()
        {
        }

        public override Control CreateControlPane()
        {
            OnCreateControlPane();
            FrameworkElement ui = UI;
            ui.DataContext = VM;
            return new ElementHost { Dock = DockStyle.Fill, Child = ui };
        }

        public override void DestroyControlPane(Control pane)
        {
            var host = pane as ElementHost;
            if (host != null)
                host.Child = null;
            base.DestroyControlPane(pane);
        }

        public override bool TryShowHelp()
        {
            return DefaultHelpID != null && NWHelp.ShowHelp(NWHelp.DefaultHelpFile, DefaultHelpID);
        }
    }
}
