/*
 * Cell editor offering saved-item references in a combo box that shows each item's DisplayString.
 * UpdateFolderRoot refills the list from a path vector with an empty reference always placed
 * first, and WrappedGetEditorControl selects the cell's current value before returning the shared
 * combo box.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using ILOG.Views.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    #region SavedItemReferenceEditor
    // an editor for a saved item - uses a combo box
    internal class SavedItemReferenceEditor : ComboBoxEditor<SavedItemReference>
    {
        public SavedItemReferenceEditor()
        {
            ComboBox.DisplayMember = "DisplayString";
        }

        public void UpdateFolderRoot(LcOpElementItemPathVector vec)
        {
            ComboBox.Items.Clear();

            // always add empty item for empty ref as first in collection
            ComboBox.Items.Add(new SavedItemReference());

            for (int it = 0; it < vec.Size(); it++)
            {
                ComboBox.Items.Add(vec.ItemAt(it));
            }

            // If the earlier selection is absent after the refill, the selection falls back to
            // index 0, the empty reference.
            if (ComboBox.SelectedItem == null || !ComboBox.Items.Contains(ComboBox.SelectedItem))
            {
                ComboBox.SelectedIndex = 0;
            }
        }

        #region ComboBoxEditor<SavedItemReference> overrides

        protected override SavedItemReference TypedValue
        {
            get
            {
                return (SavedItemReference)ComboBox.SelectedItem;
            }

            set
            {
                if (value != (SavedItemReference)ComboBox.SelectedItem)
                {
                    ComboBox.SelectedItem = value;
                }
            }
        }

        protected override Control WrappedGetEditorControl(TreeTable table, SavedItemReference value, bool isSelected, int row, int column)
        {
            // The value is pushed into the combo box first, so the returned control opens showing
            // the cell's current reference.
            TypedValue = value;
            return ComboBox;
        }
        #endregion
    }
    #endregion
}
