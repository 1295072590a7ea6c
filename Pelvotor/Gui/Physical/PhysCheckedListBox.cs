namespace Autodesk.Pelvotor.Gui.Physical
{
    using System;
    using System.Windows.Forms;

    using Autodesk.Pelvotor.Gui.Logic;
    using Autodesk.Pelvotor.Gui.Interface;
    using Autodesk.Pelvotor.Gui.Events;

    /// <summary>
    /// Implementation of a ListBox.
    /// </summary>
    public class PhysCheckedListBox : PhysListBox
    {
        #region Protected Methods
        /// <summary>
        /// Assembles all componentes of the basic controls.
        /// </summary>
        protected override void SetBaseControl()
        {
            CheckedListBox lbox = new CheckedListBox();
            // Single selection keeps the selection model of the underlying list box simple;
            // checking is tracked separately from selection.
            lbox.SelectionMode = SelectionMode.One;
            // Items are shown by their Text property.
            lbox.DisplayMember = "Text";
            baseControl = lbox;
        }

        /// <summary>
        /// Connect all events of the basic control.
        /// </summary>
        protected override void ConnectBaseControl()
        {
            CheckedListBox checkLBox = baseControl as CheckedListBox;
            checkLBox.ItemCheck += new ItemCheckEventHandler(OnItemChecked);

            base.ConnectBaseControl();
        }

        /// <summary>
        /// Initializes the control with the corresponding logical control.
        /// </summary>
        /// <param name="logic">the associated logical control object.</param>
        public override void Init(ILogicalControl logic)
        {
            // Base initialisation fills the items first, so the reset and the checks below act on
            // the current list.
            base.Init(logic);

            if (logic != null)
            {
                LogCheckedListBox lCheckList = logic as LogCheckedListBox;

                if (lCheckList != null)
                {
                    CheckedListBox checkList = baseControl as CheckedListBox;
                    // reset all check items first
                    for (int i=0; i<checkList.Items.Count; i++)
                    {
                        checkList.SetItemChecked(i, false);
                    }

                    // set selected items
                    foreach (IListItem item in lCheckList.CheckedItems)
                    {
                        // Only the logical checked items are applied; every other item stays
                        // unchecked from the reset above.
                        SetCheckState( item, lCheckList.GetCheckState( item) );
                    }
                }
            }
        }

        /// <summary>
        /// An event of the logical counterpart of this control is processed.
        /// </summary>
        /// <param name="sender">the source sending the event.</param>
        /// <param name="e">information about the changed setting.</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            ListItemCheckArgs lisca = e as ListItemCheckArgs;
            if (lisca != null)
            {
                SetCheckState(lisca.Item, lisca.CheckState);
                return;
            }

            // let the base class deal with all other cases
            base.EventReceiver(sender, e);
        }

        /// <summary>
        /// Set the check state of an item.
        /// </summary>
        /// <param name="item">the item to change</param>
        /// <param name="state">the new state</param>
        public virtual void SetCheckState(IListItem item, NWCheckState state)
        {
            if (item == null)
                return;

            CheckedListBox checkLBox = baseControl as CheckedListBox;
            // An item not in the list gives an index of -1, which the following WinForms calls
            // reject.
            int itemIndex = checkLBox.Items.IndexOf(item);
            CheckState itemCheckState = checkLBox.GetItemCheckState(itemIndex);
            CheckState newCheckState = CheckState.Indeterminate;

            switch (state)
            {
                case NWCheckState.Checked:
                    newCheckState = CheckState.Checked;
                    break;
                case NWCheckState.Unchecked:
                    newCheckState = CheckState.Unchecked;
                    break;
                case NWCheckState.Indeterminate:
                    newCheckState = CheckState.Indeterminate;
                    break;
                default:
                    // Unknown states are ignored rather than mapped.
                    return;
            }

            // Skipping an unchanged state avoids an ItemCheck event that would echo back to the
            // logical control.
            if (itemCheckState == newCheckState)
                return;

            checkLBox.SetItemCheckState(itemIndex, newCheckState);
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Applies changes from the gui to the propeties in the logical control.
        /// </summary>
        /// <param name="sender">the source of the event.</param>
        /// <param name="e">additional information object.</param>
        private void OnItemChecked(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox checkLBox = baseControl as CheckedListBox;

            // ItemCheck can report a negative index; such events are ignored.
            if (e.Index < 0)
                return;

            IListItem item = (IListItem)checkLBox.Items[e.Index];
            NWCheckState state;

            // ItemCheck fires before the change is stored, so the new state must come from
            // e.NewValue, not from the list.
            switch (e.NewValue)
            {
                case CheckState.Checked:
                    state = NWCheckState.Checked;
                    break;
                case CheckState.Unchecked:
                    state = NWCheckState.Unchecked;
                    break;
                case CheckState.Indeterminate:
                    state = NWCheckState.Indeterminate;
                    break;
                default:
                    return;
            }

            OnBaseControlEvent(this, new ListItemCheckArgs(item, state));
        }
        #endregion
    }
}
