/*
 * Listens to state events and reacts only to row selection events. On one, it makes sure the
 * takeoff workbook pane plugin is loaded and shown, then passes the event to the shared workbook
 * window view model.
 */
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using System.Windows;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Comments
{
    using LcOpSwigStateWatcher = PelvoTor.clr.LcOpSwigStateWatcher;
    using LcOpStatePart = PelvoTor.clr.LcOpPluginEnum.Part;
    using LcOpStateAccess = PelvoTor.clr.LcOpStateAccess;
    using LcOpStateEvent = PelvoTor.clr.LcOpStateEvent;
    /// <summary>
    /// Watch select row event, if one table or row is selected, then take action on WorkBook
    /// </summary>
    public class SelectRowEventWatcher : LcOpSwigStateWatcher
    {
        /// <summary>
        /// State part notifications are ignored; only events are handled here.
        /// </summary>
        public override void Notify(LcOpStatePart parts, LcOpStateAccess access)
        {
        }

        public override void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access)
        {
            LcTkSelectRowEvent select_row_evt = evnt as LcTkSelectRowEvent;
            if (select_row_evt != null)
            {
                // Loading the pane plugin by name and then showing it if hidden brings the
                // workbook up before the view model acts on the selected row.
                if (TakeoffWorkbookPanePlugin.MyPlugin == null)
                    CommonUtilities.LoadPlugin("TakeoffWorkbookPane.Pelvotor");
                if (TakeoffWorkbookPanePlugin.MyPlugin.Visible == false)
                    TakeoffWorkbookPanePlugin.MyPlugin.Visible = true;
                TakeoffWorkbookWindowVM wb_win_vm = TakeoffWorkbookWindowVM.Instance;
                wb_win_vm.OnSelectRowEvent(select_row_evt);
            }
        }
    }
}
