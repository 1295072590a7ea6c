// The program's own missing class MultiSheetDockPane (no file held it), written from its callers (MultiSheetVM,
// SheetVM: MyPlugin, its strings and whether it is shown), like the multi-sheet search pane beside it: the
// sheet browser, a dock pane plug-in whose view (MultiSheetView) binds to a MultiSheetVM.
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.MultiSheet.VM;
using Autodesk.Pelvotor.MultiSheet.View;

namespace Autodesk.Pelvotor.MultiSheet
{
    [Autodesk.Pelvotor.Api.Plugins.Plugin("MultiSheetDockPane", "Pelvotor",
      DisplayName = "Sheet Browser (non-localized)")]
    [Autodesk.Pelvotor.Api.Plugins.DockPanePlugin(300, 400, FixedSize = false, AutoScroll = true)]
    public sealed class MultiSheetDockPane : WPFDockPanePlugin<MultiSheetDockPane>
    {
        protected override BaseVM VM
        {
            get { return new MultiSheetVM(); }
        }

        protected override System.Windows.FrameworkElement UI
        {
            get { return new MultiSheetView(); }
        }

        protected override string DefaultHelpID
        {
            get { return ((Plugin)this).Id; }
        }

        internal static MultiSheetDockPane MyPlugin
        {
            get { return LoadedInstance; }
        }
    }
}
