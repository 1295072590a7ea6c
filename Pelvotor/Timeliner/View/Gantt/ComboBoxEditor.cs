using ILOG.Views.Windows.Forms;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    // A parent class which handles the creation and rudiements of ComboBoxes.
    abstract class ComboBoxEditor<EditType> : ColumnCellEditor<EditType>
    {
        protected ComboBox ComboBox { get; private set; } // The actual combo box contained by this editor.

        public ComboBoxEditor() : base()
        {
            ComboBox = new ComboBox();
            ComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            ComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            // DropDownList allows only listed items, so IsValid can always return true.
            ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            // Validates only when the user commits a choice, not on every change of the selected
            // index.
            ComboBox.SelectionChangeCommitted += m_combo_box_SelectionChangeCommitted; // Don't use selected index changed as the dialog should still be locked
        }

        protected override bool IsValid => true;
        
        private void m_combo_box_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ValidateEditing();
        }
    }
}
