/*
 * Edits a task type through a combo box of names: UpdateTaskDefinitions refills it with an empty
 * entry first and then each saved item's DisplayName, and the editor control is returned with the
 * cell's current string selected.
 */
using Autodesk.Pelvotor.Api;
using ILOG.Views.Windows.Forms;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    internal class TaskTypeEditor : ComboBoxEditor<string>
    {
        public void UpdateTaskDefinitions(SavedItemCollection collection)
        {
            ComboBox.Items.Clear();
            ComboBox.Items.Add(string.Empty);
            foreach (SavedItem item in collection)
            {
                ComboBox.Items.Add(item.DisplayName);
            }

            // A selection that no longer appears among the new names resets to index 0, the empty
            // entry.
            if (ComboBox.SelectedItem == null || !ComboBox.Items.Contains(ComboBox.SelectedItem))
            {
                ComboBox.SelectedIndex = 0;
            }
        }

        #region ComboBoxEditor<string> overrides

        protected override string TypedValue
        {
            get
            {
                return (string)ComboBox.SelectedItem;
            }

            set
            {
                // String inequality compares by value, so assigning an equal name leaves the
                // selection untouched.
                if (value != (string)ComboBox.SelectedItem)
                {
                    ComboBox.SelectedItem = value;
                }
            }
        }

        protected override Control WrappedGetEditorControl(TreeTable table, string value, bool isSelected, int row, int column)
        {
            TypedValue = value;
            return ComboBox;
        }
        #endregion
    }
}
