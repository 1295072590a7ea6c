using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Timeliner.VM;
using ILOG.Views.Gantt.Windows.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;
using static ILOG.Views.Windows.Forms.TreeTable;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    using Cursor = System.Windows.Forms.Cursor;
    using Graphics = System.Drawing.Graphics;
    // A column in Timeliner's Gantt Chart which displays an elements name or a selection set's icon and name.
    class AttachedColumn : GanttTableColumn<TimelinerSelection>, IGanttTableColumnMouseClick, IGanttTableColumnMouseMove
    {
        /// <summary>
        /// Restored when the hover ends, so it must be the cursor the table had before the hand
        /// cursor was set.
        /// </summary>
        private readonly Cursor m_default_cursor; // The cursor's rendering in Timeliner.
        /// <summary>
        /// Set only when this column switched the table to the hand cursor, so leaving the cell
        /// restores the cursor just once and never overwrites a cursor set by another column.
        /// </summary>
        private bool m_set_cursor; // Whether to change the cursor on a mouse move event.
        private Image m_selectionSetImage; // An image to be used for rendering selectoin sets of elements.
        private Image m_searchSetImage; // An image to be used for rendering found sets of elements.
        /// <summary>
        /// -1 means no row is hovered; the paint code underlines the row whose index matches this
        /// value.
        /// </summary>
        private int m_current_hover_row = -1; // The current row being hovered by the mouse.

        // Construct an AttachedColumn.
        public AttachedColumn(Cursor default_cur)
        {
            m_default_cursor = default_cur;
        }

        /// Handle a mouse click and select the clicked element or selection set. <see cref="IGanttTableColumnMouseClick.MouseClick"/>
        public void MouseClick(MouseEventArgs event_args, HitTestInfo info)
        {
            // When attached items are auto-selected the cell is not drawn as a link, so clicks are
            // ignored here.
            if (!Options.AutoSelectAttached && OverText(event_args, info)) 
                GanttVM.SelectTLSelection(GetValueAtRow(info.Row));
        }

        /// Handle a mouse move and, if the user hovers over the cell, change the cursor and possibly the rendering of the text
        /// to indicate that the cell can be clicked <see cref="IGanttTableColumnMouseMove.MouseMove"/>
        public void MouseMove(MouseEventArgs event_args, HitTestInfo info)
        {
            if (!Options.AutoSelectAttached && OverText(event_args, info))
            {
                // We are performing new rendering operations, possibly changing the rendering of the cell for the cell format
                OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_hover_row, info.Row);
                // Empty or cleared attachments keep the normal cursor because there is nothing to
                // select.
                if (GetValueAtRow(info.Row) != null && !GetValueAtRow(info.Row).IsClear)
                {
                    m_set_cursor = true;
                    Table.Cursor = Cursors.Hand;
                }
            }
        }

        /// Invalidate the cell where we last moved the mouse <see cref="IGanttTableColumnMouseMove.InvalidateMouseMove"/>
        public void InvalidateMouseMove()
        {
            // Passing -1 repaints the last hovered cell so its underline is removed.
            OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_hover_row, -1);
            if (m_set_cursor)
            {
                m_set_cursor = false;
                Table.Cursor = m_default_cursor;
            }
        }

        /// Actually paint the Timeliner Element selection or selection set <see cref="GanttTableColumn{TimelinerSelection}.WrappedPaint"/>
        protected override void WrappedPaint(TimelinerSelection val, Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            Rectangle remaining_bounds = bounds;
            Image selection_source_img = GetTLSelectionImage(val);
            string to_display = val.DisplayString;
            // Nothing is drawn, not even the icon, when there is no text to show.
            if (string.IsNullOrEmpty(to_display))
            {
                return;
            }

            if (selection_source_img != null)
            {
                Rectangle sizes = GetBitmapWidth(selection_source_img, bounds.X, bounds.Y, bounds.Height);
                g.DrawImage(selection_source_img, sizes);
                // The text starts after the icon, so the icon's scaled width is taken off the text
                // area.
                remaining_bounds = new Rectangle(bounds.X + sizes.Width, bounds.Y, bounds.Width - sizes.Width, bounds.Height);
            }

            Font use_font = font;
            if (!Options.AutoSelectAttached)
            {
                bool row_selected = false;
                // Linked text is drawn white on a selected row and blue on any other row, so it
                // stays readable against the selection highlight.
                foreach (int selected in Table.GetSelection())
                {
                    if (selected == rowIndex)
                    {
                        row_selected = true;
                        break;
                    }
                }
                if (row_selected)
                    foreground = Brushes.White;
                else
                    foreground = Brushes.Blue;
                // Only the hovered row is underlined, like a hyperlink.
                if (m_current_hover_row == rowIndex)
                    use_font = new Font(font, FontStyle.Underline);
            }

            // FormatInfo is honoured here the same way as in the width measurement below, so the
            // measured width matches the drawn text.
            if (FormatInfo != null)
            {
                g.DrawString(
                    to_display.ToString(FormatInfo),
                    use_font,
                    foreground,
                    remaining_bounds,
                    StringFormat);
            }
            else
            {
                g.DrawString(
                    to_display,
                    use_font,
                    foreground,
                    remaining_bounds,
                    StringFormat);
            }
        }

        /// Calculate the preferred width of this column (based upon it's text and icon size) <see cref="GanttTableColumn{TimelinerSelection}.GetWrappedPreferredWidth"/>
        protected override int GetWrappedPreferredWidth(Graphics g, int row)
        {
            TimelinerSelection val = GetValueAtRow(row);
            string to_display = val.DisplayString;
            if (string.IsNullOrEmpty(to_display))
            {
                // Returns zero, ignoring the icon, to match the paint method, which draws nothing
                // for empty text.
                return 0;
            }

            SizeF text_size;
            if (FormatInfo != null)
            {
                text_size =
                  g.MeasureString(
                    to_display.ToString(FormatInfo),
                    Table.Font,
                    new Point(0, 0),
                    StringFormat);
            }
            else
            {
                text_size =
                  g.MeasureString(
                    to_display,
                    Table.Font,
                    new Point(0, 0),
                    StringFormat);
            }
            int width = 0;
            Image selection_img = GetTLSelectionImage(val);
            if (selection_img != null)
            {
                width = GetBitmapWidth(selection_img, 0, 0, Table.GetRowHeight(row)).Width;
            }

            // The 3 extra pixels pad the cell; for example, 40.6 pixels of text plus a 16 pixel
            // icon gives 40 + 16 + 3 = 59.
            return (int)text_size.Width + width + 3;
        }

        /// <summary>
        /// Returns null when the task has no selection source, or when its first source is not a
        /// selection set or has neither a search nor explicit items. Only the first source decides
        /// the icon.
        /// </summary>
        private Image GetTLSelectionImage(TimelinerSelection val)
        {
            Image selection_source_img = null;

            if (val.HasSelectionSources)
            {
                SelectionSet sel_set = Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.ResolveSelectionSource(val.SelectionSources[0]) as SelectionSet;
                if (null != sel_set)
                {
                    if (sel_set.HasSearch)
                    {
                        selection_source_img = SearchSetImage;
                    }
                    else if (sel_set.HasExplicitModelItems)
                    {
                        selection_source_img = SelectionSetImage;
                    }
                }
            }
            return selection_source_img;
        }

        /// The far-left icon image to use when the value of this cell is a selection set <see cref="m_selectionSetImage"/>
        private Image SelectionSetImage
        {
            get
            {
                // Loaded on first use and cached. If the file cannot be found, the lookup is tried
                // again on every later paint.
                if (m_selectionSetImage == null)
                {
                    if (ImageUtils.FindImage("SavedItem_Selection_Set.png", out string path))
                    {
                        m_selectionSetImage = Image.FromFile(path);
                    }
                }
                return m_selectionSetImage;
            }
        }

        /// The far-left icon image to use when the value of this cell is a found set <see cref="m_searchSetImage"/>
        private Image SearchSetImage
        {
            get
            {
                if (m_searchSetImage == null)
                {
                    if (ImageUtils.FindImage("SavedItem_Search_Set.png", out string path))
                    {
                        m_searchSetImage = Image.FromFile(path);
                    }
                }
                return m_searchSetImage;
            }
        }

        /// <summary>
        /// Despite its name this returns a rectangle. Icons taller than the row are scaled down
        /// with their aspect ratio kept; for example, a 32x32 icon in a 20 pixel row becomes 20x20.
        /// Smaller icons keep their own size.
        /// </summary>
        private Rectangle GetBitmapWidth(Image bmp, int x, int y, int height_bounds)
        {
            Rectangle size_rect = new Rectangle(x, y, bmp.Width, bmp.Height);
            if (bmp.Height > height_bounds)
            {
                size_rect.Height = height_bounds;
                size_rect.Width = (int)(bmp.Width * ((float)height_bounds / (float)bmp.Height));
            }
            return size_rect;
        }

        // A stub for where we may add more specificity in cell hit detection in this table.
        private bool OverText(MouseEventArgs event_args, HitTestInfo info)
        {
            // Every point in the cell counts as over the text, so clicks and hovers anywhere in
            // the cell act on the link.
            return true;
        }
    }

    // A sub-node of GanttChart referencing the custom table implementation CustomGanttTable.
    // This is placed in the visual Timeliner panel.
    class CustomGanttChart : GanttChart
    {
        // Whether the font setting has been set.
        bool FontSet { get; set; } = false;

        /// Override to create a CustomGanttTable instead.
        protected override GanttTable CreateGanttTable()
        {
            return new CustomGanttTable();
        }

        /// Override to stop ILOG's default behavior of setting it's font from the default stylesheet.
        protected override void OnFontChanged(EventArgs e)
        {
            // Only the first font change is passed to the base class. Later changes are ignored,
            // so the font set first stays in use.
            if (!FontSet)
            {
                base.OnFontChanged(e);
                FontSet = true;
            }
        }
    }
}
