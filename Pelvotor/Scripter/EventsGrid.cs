
/*
 * Grid of event line items for the scripter, with a single named column and negation turned off.
 * It looks up its context menu lazily and raises BeforeContextMenu just before showing it, so
 * subscribers can update state first. CancelEdit drops an in-progress cell edit through the grid
 * that owns the rows.
 */
namespace Autodesk.Pelvotor.Scripter
{
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using LcOpBoolLineItem = PelvoTor.clr.LcOpBoolLineItem;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common.LogicGrid;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;
using System;
using System.Drawing;
    public class EventsGrid : LogicGrid<LcOpBoolLineItem>
    {
        public EventsGrid()
        {
            SetUpColumns();
            // Turns off negation for this grid's rows.
            AllowNegation = false;
        }

        void SetUpColumns()
        {
            // The only column. Its index is kept for NameColumn.
            m_event_col = AddColumn(Application.Resources.GetStringSafe("pelvotor.scripter.plugin.EventsGrid_EventsCol"), 0, true);
        }

        public override void ShowContextMenu(Point pos)
        {
            if (ContextMenu == null)
            {
                // Looked up on first use and then reused.
                ContextMenu = CommandManager.FindMenu(ScripterPlugin.Prefix + "EventsContextMenu");
            }
            // Raised before the base shows the menu, so handlers can prepare commands or state for
            // it.
            if (BeforeContextMenu != null) { BeforeContextMenu(this, new EventArgs()); }

            base.ShowContextMenu(pos);
        }

        public int NameColumn { get { return m_event_col; } }

        public event EventHandler BeforeContextMenu;

        int m_event_col;

        /// <summary>Drops the pending cell edit, if any, keeping the cell's value.</summary>
        public void CancelEdit()
        {
            // Goes through the first row to reach its grid. With no rows, or a row not attached to
            // a grid, nothing happens.
            if (Rows.Count > 0 && Rows[0].DataGridView != null)
                Rows[0].DataGridView.CancelEdit();
        }
    }
}
