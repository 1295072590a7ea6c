/*
 * Saves and restores column widths through a DialogColumnControlLayout keyed by the grid's Name.
 * GetLayout records each column's index and width, and SetLayout reapplies the widths only when
 * the layout's id matches the current Name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Pelvotor.Gui.Layout;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    public class NWDataGridView : DataGridView, ISerialiseLayout
    {
        public NWDataGridView() : base()
        {
            this.Size = new Size(150, 100);
            this.MinimumSize = this.Size;
        }

        public void SetLayout(NWDialogControlLayout layout)
        {
            DialogColumnControlLayout dclayout = layout 
              as DialogColumnControlLayout;
            // A layout saved under another control's name is ignored, so one grid never takes
            // another's widths.
            if (dclayout.LayoutId == this.Name)
            {
                foreach (DialogColumn column in dclayout.Columns)
                {
                    // Saved indices past the current column count are skipped; with three columns,
                    // a saved index 5 is ignored.
                    if (column.Index < this.Columns.Count)
                    {
                        this.Columns[column.Index].Width = column.Width;
                    }
                }
            }
        }

        public NWDialogControlLayout GetLayout()
        {
            // Without a Name, nothing can match the layout later, so no layout is produced.
            if (string.IsNullOrEmpty(this.Name))
            {
                return null;
            }
            DialogColumnControlLayout layout = 
              new DialogColumnControlLayout();
            layout.LayoutId = this.Name;
            foreach (DataGridViewColumn column in this.Columns)
            {
                layout.AddColumn(column.Index, column.Width);
            }
            return layout;
        }
    }
}
