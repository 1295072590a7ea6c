/*
 * Base for Gantt table columns whose cells hold a typed value. The sealed Paint in
 * PaintTableColumn calls ActivePaint here, which skips drawing entirely while the chart model is
 * rebuilding, fills the cell background, reads the row's value, and passes it through
 * OwnerDrawSupport.WrapPaint to the subclass's WrappedPaint.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;
using ILOG.Views.Windows.Forms;
using ILOG.Views.Gantt.Windows.Forms;


namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    #region GanttTableColumn
    // all common processing for Gantt table columns
    internal abstract class GanttTableColumn<ValueType> : PaintTableColumn
    {
        protected override void ActivePaint(Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            // The cast chain assumes Table is an ActivityTable that is also a GanttTable whose
            // model is a GanttChartModel; any other table throws InvalidCastException here.
            if (((GanttChartModel)((GanttTable)(ActivityTable)Table).GanttModel).IsRebuilding)
                return;

            ValueType val = GetValueAtRow(rowIndex);

            g.FillRectangle(background, bounds);

            OwnerDrawSupport.WrapPaint<ValueType>(WrappedPaint, val, g, bounds, rowIndex, background, foreground, font, isRightToLeft);
        }

        // remove duplicate indexing of Table.GetColumnValueAt
        protected ValueType GetValueAtRow(int row)
        {
            return (ValueType)GetColumnValueAtRow(row);
        }

        protected GanttChartActivity GetActivityAtRow(int row)
        {
            return (GanttChartActivity)((ActivityTable)Table).GetActivityAt(row);
        }

        // sub classes should implement
        protected abstract void WrappedPaint(ValueType val, Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft);
    }
    #endregion
}
