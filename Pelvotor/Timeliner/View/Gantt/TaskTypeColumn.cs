/*
 * Shows a task type name as plain text, drawing nothing for a null or empty value, and measures
 * the same text for the column's preferred width.
 */
using System.Drawing;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    #region TaskTypeColumn
    internal class TaskTypeColumn : GanttTableColumn<string>
    {
        #region GanttTableColumn overrides
        protected override void WrappedPaint(string val, Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            if (string.IsNullOrEmpty(val))
                return;

            // apply any formatting we have for this attribute
            if (FormatInfo != null)
            {
                g.DrawString(val.ToString(FormatInfo), font, foreground, bounds, StringFormat);
            }
            else
            {
                g.DrawString(val, font, foreground, bounds, StringFormat);
            }
        }

        protected override int GetWrappedPreferredWidth(System.Drawing.Graphics g, int row)
        {
            string val = GetValueAtRow(row);

            if (string.IsNullOrEmpty(val))
                return 0;

            SizeF result;
            if (FormatInfo != null)
            {
                // Measures with the table's font rather than the font passed to WrappedPaint, so
                // the two can differ.
                result = g.MeasureString(val.ToString(FormatInfo), Table.Font, new Point(0, 0), StringFormat);
            }
            else
            {
                result = g.MeasureString(val, Table.Font, new Point(0, 0), StringFormat);
            }

            // A fixed 25 pixels is added to the truncated text width; text measuring 80.6 gives 80
            // + 25 = 105, and an empty value returns 0 above, so it never sets the width.
            return (int)result.Width + 25; // roughly what we want - not perfect

        }
        #endregion
    }
    #endregion
}
