using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;
using ILOG.Views.Windows.Forms;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    // A column in Timeliner's Gantt Chart which displays a DateTime.
    class DateColumn : GanttTableColumn<DateTime>
    {
        /// <summary>
        /// The name of a bool property on GanttChartActivity, read by reflection when each cell is
        /// painted.
        /// </summary>
        private readonly string m_enabled_mapping_name; // Which data to use to decide whether to gray out the rendering

        // Construct a DateColumn
        public DateColumn(string enabled_mapping_name)
        {
            m_enabled_mapping_name = enabled_mapping_name;
        }

        /// Actually paint the formatted DateTime <see cref="GanttTableColumn{DateTime}.WrappedPaint"/>
        protected override void WrappedPaint(DateTime val, Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            string to_display = val.ToString(Format, FormatInfo);
            GanttChartActivity activity = GetActivityAtRow(rowIndex);
            PropertyInfo enable_info = typeof(GanttChartActivity).GetProperty(m_enabled_mapping_name);
            // The text is drawn gray when the named property is false. The property must exist and
            // be a bool, or the cast fails.
            if (activity != null && !(bool)enable_info.GetValue(activity, null))
            {
                foreground = SystemBrushes.GrayText;
            }
            // The invalid-date marker is shown as localized text instead of as a formatted date.
            if (val == GanttChartModel.m_date_invalid_gantt)
            {
                to_display = TimelinerDockPanePlugin.MyPlugin.GetStringSafe("INVALID_DATE");
            }

            g.DrawString(
              to_display,
              font,
              foreground,
              bounds,
              StringFormat);
        }

        /// Calculate the preferred width of this column (based upon the character length of the formatted DateTime) <see cref="GanttTableColumn{DateTime}.GetWrappedPreferredWidth"/>
        protected override int GetWrappedPreferredWidth(Graphics g, int row)
        {
            SizeF text_size =
              g.MeasureString(
                GetValueAtRow(row).ToString(Format, FormatInfo),
                Table.Font,
                new Point(0, 0),
                StringFormat);

            // The 25 pixels leave room for the column separator and the date picker button.
            return (int)text_size.Width + 25; // Pad for column separator and datepicker icon
        }
    }
}
