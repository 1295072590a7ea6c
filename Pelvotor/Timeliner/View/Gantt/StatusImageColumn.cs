/*
 * Shows each task's status as an image looked up in a dictionary supplied at construction, using
 * the disabled variant when the row's activity is inactive. The image is scaled down with its
 * aspect ratio kept so it fits the cell, then centred fully or only horizontally depending on the
 * table's vertical text alignment. The same dictionary supplies the preferred width and the
 * tooltip text; a status missing from it throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;
using static Autodesk.Pelvotor.Timeliner.VM.GanttVM;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Windows.Forms;
using System;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    #region StatusImageColumn
    // a column with an image in
    internal class StatusImageColumn : GanttTableColumn<TaskStatus>
    {
        internal StatusImageColumn(Dictionary<TaskStatus, StatusInfo> status_dict)
        {
            m_status_dict = status_dict;
        }

        #region GanttTableColumn overrides
        protected override void WrappedPaint(
            TaskStatus val,
            Graphics g, Rectangle bounds, int rowIndex,
            Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            Image image = m_status_dict[val].Image;

            if(!GetActivityAtRow(rowIndex).IsActive)
            {
                image = m_status_dict[val].DisabledImage;
            }
            
            var graphicsUnit = GraphicsUnit.Display;
            // The bounds are taken in display units and handed back to DrawImage as the source
            // rectangle, so the whole image is drawn into the scaled destination.
            var original_size = image.GetBounds(ref graphicsUnit);
            var aspect = original_size.Width / original_size.Height;
            var newSizeSize = original_size.Size.ToSize();

       
            // adjust height if it's too big
            if (newSizeSize.Height > bounds.Height)
            {
                // Example: a 40x20 image, aspect 2, in a 24-wide, 16-high cell becomes 32x16 here,
                // then the width check below shrinks it to 24x12.
                newSizeSize.Height = bounds.Height;
                newSizeSize.Width = (int)Math.Round(bounds.Height * aspect, 0);
            }

            // adjust width if it's too big
            if (newSizeSize.Width > bounds.Width)
            {
                newSizeSize.Height = (int)Math.Round(bounds.Width / aspect, 0);
                newSizeSize.Width = bounds.Width;
            }

            Rectangle pos;
            if (Table.VerticalTextAlignment == StringAlignment.Center)
            {
                pos = OwnerDrawSupport.CenterOfBounds(bounds, newSizeSize);
            }
            else
            {
                pos = OwnerDrawSupport.HorzCenterOfBounds(bounds, newSizeSize);
            }

            g.DrawImage(image, pos, original_size, graphicsUnit);
        }

        protected override int GetWrappedPreferredWidth(Graphics g, int row)
        {
            // Uses the unscaled image width, so the height fitting done in painting is not
            // reflected.
            return m_status_dict[GetValueAtRow(row)].Image.Width;
        }

        public override string GetToolTipValue(int rowIndex, Point p)
        {
            var val = GetColumnValueAtRow(rowIndex);
            TaskStatus status_val = (TaskStatus)val;
            return m_status_dict[status_val].DisplayText;
        }

        public override bool ShouldShowToolTip(int rowIndex, Point p)
        {
            return true;
        }
        #endregion

        #region Members
        // a dictionary matching enum types to images and descriptions
        readonly Dictionary<TaskStatus, StatusInfo> m_status_dict;
        #endregion
    }
    #endregion
}
