/*
 * Edits an AnimationBehavior cell through a combo box whose item positions stand for the enum
 * values. The table's current value is written into the selection before the combo box is handed
 * back as the editor control.
 */
using System;
using Autodesk.Pelvotor.Api;
using Win = System.Windows.Forms;
using ILOG.Views.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    /// <summary>
    /// An editor that displays a combo box with the list of available animation behaviours.
    /// </summary>
    internal class AnimBehaviourEditor : ComboBoxEditor<AnimationBehavior>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AnimBehaviourEditor()
        {
            // Enum.GetValues returns values in ascending numeric order, so item i stands for value
            // i only while the enum's values run 0, 1, 2 and so on without gaps.
            foreach (AnimationBehavior value in Enum.GetValues(typeof(AnimationBehavior)))
                ComboBox.Items.Add(OwnerDrawSupport.GetAnimationBehaviourString(value));
        }
        protected override AnimationBehavior TypedValue
        {
            get
            {
                // With nothing selected, SelectedIndex is -1, and the cast turns it into an
                // AnimationBehavior value that has no item in the list.
                return (AnimationBehavior)ComboBox.SelectedIndex;
            }
            set
            {
                if (value != (AnimationBehavior)ComboBox.SelectedIndex)
                    ComboBox.SelectedIndex = (int)value;
            }
        }

        protected override Win.Control WrappedGetEditorControl(TreeTable table, AnimationBehavior value, bool isSelected, int row, int column)
        {
            TypedValue = value;
            return ComboBox;
        }
    }
}
