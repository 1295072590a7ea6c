using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ILOG.Views.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    // The typed cell editor of a Gantt column: derived editors give the control and hold the edited
    // value (TypedValue); ValidateEditing ends the edit, storing the value when it is valid. Enter
    // validates, Escape cancels, and leaving the control validates.
    internal abstract class ColumnCellEditor<EditType> : ICellEditor
    {
        private readonly HashSet<Control> m_hooked = new HashSet<Control>();

        public event EventHandler EditingStopped;

        public event EventHandler EditingCanceled;

        // The value in the editor's control.
        protected abstract EditType TypedValue { get; set; }

        // Whether the control holds a value that can be stored.
        protected abstract bool IsValid { get; }

        // The control put over the cell, set to the cell's value.
        protected abstract Control WrappedGetEditorControl(TreeTable table, EditType value, bool isSelected, int row, int column);

        public Control GetEditorControl(TreeTable table, object value, bool isSelected, int row, int column)
        {
            Control control = WrappedGetEditorControl(table, value is EditType ? (EditType)value : default(EditType), isSelected, row, column);
            if (control != null && m_hooked.Add(control))
            {
                control.KeyDown += Control_KeyDown;
                control.Leave += Control_Leave;
            }
            return control;
        }

        public object GetCellEditorValue()
        {
            return TypedValue;
        }

        // Ends the edit: the value is stored when it is valid, else the edit is cancelled.
        protected void ValidateEditing()
        {
            if (IsValid)
            {
                EditingStopped?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                CancelEditing();
            }
        }

        protected void CancelEditing()
        {
            EditingCanceled?.Invoke(this, EventArgs.Empty);
        }

        private void Control_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ValidateEditing();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                CancelEditing();
            }
        }

        private void Control_Leave(object sender, EventArgs e)
        {
            ValidateEditing();
        }
    }
}
