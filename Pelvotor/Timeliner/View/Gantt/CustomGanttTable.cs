/*
 * Decides cell by cell whether the activity table lets an edit start, and shows header tooltips.
 * IsCellEditable runs its checks in a fixed order: date and cost cells of an activity with
 * children, then date cells holding dates the picker cannot show, then the root's task name, and
 * finally the base rule. The first check that applies decides the result. OnMouseMove reuses a
 * single ToolTip for every column header.
 */
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Timeliner;
using Autodesk.Pelvotor.Timeliner.VM;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;
using ILOG.Views.Gantt.Windows.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;
using static ILOG.Views.Windows.Forms.TreeTable;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    /// <summary>
    /// The activity table of the Gantt chart. It restricts which cells the user may edit and shows
    /// tooltips for the column headers.
    /// </summary>
    class CustomGanttTable : ActivityTable
    {
        /// <summary>
        /// Static, so it is shared by every table instance: once any table has asked, no table asks
        /// again while the process runs.
        /// </summary>
        static bool m_warned_re_invalid_edit = false;
        private ToolTip m_my_tooltip;

        internal CustomGanttTable()
        {
            m_my_tooltip = new ToolTip();
        }

        /// Whether to allow the user to directly edit a cell of this custom table.
        public override bool IsCellEditable(int row, int column)
        {
            // The cast assumes every row holds a GanttChartActivity; any other activity type
            // throws here.
            GanttChartActivity selectedActivityVM = (GanttChartActivity)GetActivityAt(row);
            if (selectedActivityVM.ChildActivities.Count > 0)
            {
                string columnMapping = Columns[column].MappingName;
                // For an activity with children, the four date columns and four cost columns are
                // refused before any other check runs.
                if (columnMapping == PropertyUtils.GetName<GanttChartActivity>(o => o.ActualStart) 
                    || columnMapping == PropertyUtils.GetName<GanttChartActivity>(o => o.ActualEnd)
                    || columnMapping == PropertyUtils.GetName<GanttChartActivity>(o => o.PlannedStart)
                    || columnMapping == PropertyUtils.GetName<GanttChartActivity>(o => o.PlannedEnd)
                    || columnMapping == PropertyUtils.GetName<GanttChartActivity>(o => o.MaterialCost)
                    || columnMapping == PropertyUtils.GetName<GanttChartActivity>(o => o.LaborCost)
                    || columnMapping == PropertyUtils.GetName<GanttChartActivity>(o => o.SubcontractorCost)
                    || columnMapping == PropertyUtils.GetName<GanttChartActivity>(o => o.EquipmentCost))
                {
                    return false;
                }
            }

            // If the options say so, stop the user from editing dates since this can cause exceptions with COM interop.
            if (!Options.AllowInvalidDateCellEdit &&
                ((Columns[column].MappingName == PropertyUtils.GetName<GanttChartActivity>(o => o.ActualStart) &&
                      DateIsInvalidForControls(selectedActivityVM.ActualStart)) ||
                 (Columns[column].MappingName == PropertyUtils.GetName<GanttChartActivity>(o => o.ActualEnd) &&
                      DateIsInvalidForControls(selectedActivityVM.ActualEnd)) ||
                 (Columns[column].MappingName == PropertyUtils.GetName<GanttChartActivity>(o => o.PlannedStart) &&
                      DateIsInvalidForControls(selectedActivityVM.PlannedStart)) ||
                 (Columns[column].MappingName == PropertyUtils.GetName<GanttChartActivity>(o => o.PlannedEnd) &&
                      DateIsInvalidForControls(selectedActivityVM.PlannedEnd))))
            {
                if (!m_warned_re_invalid_edit)// Only ask once
                {
                    m_warned_re_invalid_edit = true;
                    // Yes turns the option on for later calls too. No leaves it off, and because
                    // the flag is already set, the question is not repeated.
                    if (NWDialogResult.Yes == NWMessageBox.Show(TimelinerDockPanePlugin.MyPlugin.GetStringSafe("TASKS_CANT_EDIT_DATES"), DialogButtons.YesNo))
                    {
                        Options.AllowInvalidDateCellEdit = true;
                    }
                }
                // Returns the option as it stands after any answer, so the call that asked gets
                // true when the user chose Yes.
                return Options.AllowInvalidDateCellEdit;
            }

            // Only reached when the date check did not return, so a date column never gets this
            // far with an out-of-range date while the option is off.
            if (selectedActivityVM.IsDataSourceRoot)
            {
                if (Columns[column].MappingName == PropertyUtils.GetName<GanttChartActivity>(o => o.TaskName))
                {
                    return false;
                }
            }

            return base.IsCellEditable(row, column);
        }

        /// Show the tooltip of a column while the mouse is over its header.
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The base handler runs first, so the table's own mouse handling is unchanged whatever
            // happens to the tooltip.
            base.OnMouseMove(e);
            HitTestInfo hitInfo = HitTest(new Point(e.X, e.Y));
            if (hitInfo.Type == HitTestType.ColumnHeader)
            {
                // only do tool tips if we are over a column header.
                PaintTableColumn col = Columns[hitInfo.Column] as PaintTableColumn;

                // Columns that are not PaintTableColumn have no tooltip text; returning here
                // leaves the tooltip's Active state as it was.
                if (col == null) return;

                m_my_tooltip.SetToolTip(this, col.HeaderTooltipText);
                m_my_tooltip.Active = true;
            }
            else
            {
                // Turning the tooltip off, rather than clearing its text, keeps each header's text
                // in place until the mouse moves over a header again.
                m_my_tooltip.Active = false;
            }
        }

        private static bool DateIsInvalidForControls(DateTime check)
        {
            // The invalid-date marker is treated as showable, so those cells stay editable. Any
            // other date before DateTimePicker.MinimumDateTime or after MaximumDateTime counts as
            // invalid.
            return (check != GanttChartModel.m_date_invalid_gantt
              && (check < DateTimePicker.MinimumDateTime
                     || check > DateTimePicker.MaximumDateTime));
        }
    }
}
