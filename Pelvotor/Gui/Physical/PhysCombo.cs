namespace Autodesk.Pelvotor.Gui.Physical
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Autodesk.Pelvotor.Gui.Logic;
    using Autodesk.Pelvotor.Gui.Interface;
    using Autodesk.Pelvotor.Gui.Events;

    using ILogicalControl = Autodesk.Pelvotor.Gui.Interface.ILogicalControl;

    /// <summary>
    /// Helper class for overriding some functions in NC wrapped combo boxes
    /// </summary>
    class NWComboBox : ComboBox
    {
        #region DefaultSize
        /// <summary>
        /// The default size is scaled from logical units to the current DPI, so a new combo box
        /// matches the scaled layout.
        /// </summary>
        protected override System.Drawing.Size DefaultSize
        {
            get
            {
                return base.LogicalToDeviceUnits(base.DefaultSize);
            }
        }
        #endregion
    }

    /// <summary>
    /// Implementation of a combobox.
    /// </summary>
    public class PhysCombo : PhysListControl
    {
        #region Protected Methods
        /// <summary>
        /// Assemles all components of the basic controls.
        /// </summary>
        protected override void SetBaseControl()
        {
            ComboBox cbox = new NWComboBox();
            // Drop-down list style allows choosing from the list only, with no free text.
            cbox.DropDownStyle = ComboBoxStyle.DropDownList;
            cbox.DisplayMember = "Text";
            baseControl = cbox;
        }

        /// <summary>
        /// Connects all components of the basic controls.
        /// </summary>
        protected override void ConnectBaseControl()
        {
            ComboBox cbox = baseControl as ComboBox;
            cbox.DropDown += new EventHandler(OnDropDown);

            base.ConnectBaseControl();
        }

        /// <summary>
        /// Callback for the DropDown event.
        /// </summary>
        /// <param name="sender">the source of the event.</param>
        /// <param name="e">additional information.</param>
        protected virtual void OnDropDown(object sender, EventArgs e)
        {
            // Lets the logical side react when the list opens, for example to fill it on demand.
            OnBaseControlEvent(this, new DropDownArgs());
        }


        /// <summary>
        /// Initializes the control with the corresponding logical control.
        /// </summary>
        /// <param name="logic">the associated logical control object.</param>
        public override void Init(ILogicalControl logic)
        {
            base.Init(logic);

            // get the specific settings
            if (logic != null)
            {
                LogCombo lc = logic as LogCombo;
                if (lc != null)
                {
                    ComboBox c = baseControl as ComboBox;
                    // Sorted is set after base initialisation, so items already added are sorted
                    // by WinForms.
                    c.Sorted = lc.Sorted;
                }
            }
        }

        #region Abstract List Support
        /// <summary>
        /// Insert a new item into the list.
        /// </summary>
        /// <param name="listItem">the item to insert</param>
        /// <param name="pos">the position, where to insert.</param>
        public override void InsertItem(IListItem listItem, int pos)
        {
            ComboBox cBox = baseControl as ComboBox;
            // A negative or past-the-end position appends, e.g. pos 5 in a 3-item list adds at
            // index 3.
            if (pos < 0 || pos >= cBox.Items.Count)
            {
                cBox.Items.Add(listItem);
            }
            else
            {
                cBox.Items.Insert(pos, listItem);
            }
        }

        /// <summary>
        /// Insert a list of items into the list. 
        /// </summary>
        /// <param name="listItems">the items to insert</param>
        /// <param name="pos">the position, where to insert.</param>
        public override void InsertRange(List<IListItem> listItems, int pos)
        {
            ComboBox cBox = baseControl as ComboBox;
            // An empty list or an out-of-range position appends the whole range in one call.
            if (cBox.Items.Count == 0 || pos < 0 || pos >= cBox.Items.Count)
            {
                cBox.Items.AddRange(listItems.ToArray());
            }
            else
            {
                // Items are inserted one by one at increasing positions so they keep their order,
                // with redraw suspended meanwhile.
                cBox.BeginUpdate();

                foreach (IListItem item in listItems)
                {
                    cBox.Items.Insert(pos, item);
                    pos++;
                }

                cBox.EndUpdate();
            }
        }

        /// <summary>
        /// Remove an item from the list.
        /// </summary>
        /// <param name="listItem">the item to remove.</param>
        public override void RemoveItem(IListItem listItem)
        {
            ComboBox cBox = baseControl as ComboBox;
            cBox.Items.Remove(listItem);
        }

        /// <summary>
        /// Remove a range of items from the list.
        /// </summary>
        /// <param name="startPos">index of the first item to remove.</param>
        /// <param name="count">number of items to remove.</param>
        public override void RemoveRange(int startPos, int count)
        {
            ComboBox cBox = baseControl as ComboBox;
            cBox.BeginUpdate();
            // Each removal shifts later items down, so the same startPos index is removed count
            // times.
            for (int i = startPos; i < startPos + count; i++)
            {
                cBox.Items.RemoveAt(startPos);
            }
            cBox.EndUpdate();
        }

        /// <summary>
        /// Replace a item in the list with another one.
        /// </summary>
        /// <param name="newItem">the new item.</param>
        /// <param name="pos">index of the old item to replace.</param>
        public override void ReplaceItem(IListItem newItem, int pos)
        {
            ComboBox cBox = baseControl as ComboBox;
            cBox.Items[pos] = newItem;
        }

        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        public override void Clear()
        {
            ComboBox cBox = baseControl as ComboBox;
            cBox.Items.Clear();
        }

        #endregion

        #region Abstract Selecion Support
        /// <summary>
        /// Set a certain item selected or not.
        /// </summary>
        /// <param name="item">the item to change.</param>
        /// <param name="selected">value for the item.</param>
        public override void SetSelected(IListItem item, bool selected)
        {
            ComboBox cBox = baseControl as ComboBox;

            // Deselecting clears the selection whatever item is passed.
            if (selected == false)
                cBox.SelectedItem = null;
            else
                cBox.SelectedItem = item;
        }

        /// <summary>
        /// Applies changes from the gui to the propeties in the logical control.
        /// </summary>
        /// <param name="o">the source of the event.</param>
        /// <param name="args">additional information object.</param>
        protected override void OnSelectionChanged(object o, EventArgs args)
        {
            ComboBox cBox = baseControl as ComboBox;

            // Only new selections are reported; clearing the selection sends no event.
            if (cBox.SelectedIndex != -1)
            {
                IListItem item = (IListItem)cBox.SelectedItem;
                OnBaseControlEvent(this, new ListSelectionArgs(item, true));
            }
        }
        #endregion

        #region Abstract Helper Functions
        /// <summary>
        /// Get the index of an item.
        /// </summary>
        /// <param name="item">the item, to get the index.</param>
        /// <returns>the index of the item.</returns>
        protected override int IndexOf(IListItem item)
        {
            ComboBox cBox = baseControl as ComboBox;
            return cBox.Items.IndexOf(item);
        }
        #endregion
        #endregion
    }
}
