using System.Windows.Forms;
using System.Collections.Generic;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Physical
{
    ///<summary>
    /// Physical implementation of LogCombo
    ///</summary>
    public class PhysCombo : PhysListControl
    {
        /// <summary>
        /// Sets BaseControl to a new System.Windows.Forms.Combobox and does basic configuration set up
        /// </summary>
        protected override void SetBaseControl()
        {
            ComboBox control = new ComboBox();
            // DropDownList allows choosing only from the list; typing free text is not possible.
            control.DropDownStyle = ComboBoxStyle.DropDownList;
            // Items are shown through their Text property rather than through ToString.
            control.DisplayMember = "Text";
            this.baseControl = control;
        }
        /// <summary>
        /// Connects events up from the base control and then calls the base ConnectBaseControl
        /// </summary>
        protected override void ConnectBaseControl()
        {
            ComboBox combobox = this.baseControl as ComboBox;
            combobox.DropDown += new System.EventHandler(this.OnDropDown);
            base.ConnectBaseControl();
        }

        /// <summary>
        /// Sends an event to the logical control saying the list is dropping down
        /// </summary>
        /// <param name="sender">Control that fired the event</param>
        /// <param name="e">Event arguments</param>
        protected virtual void OnDropDown(object sender, System.EventArgs e)
        {
            OnBaseControlEvent(this, new Events.DropDownArgs());
        }

        /// <summary>
        /// This puts the list into sorted mode if the logical one is set to sorted
        /// </summary>
        /// <param name="logic">The logical presentation side of this control.</param>
        public override void Init(ILogicalControl logic)
        {
            base.Init(logic);
            if (logic != null)
            {
                Logic.LogCombo logCombo = logic as Logic.LogCombo;
                if (logCombo != null)
                {
                    ComboBox combo = this.baseControl as ComboBox;
                    // Turning sorting on reorders the items already in the list, so positions
                    // given later may not match the order shown.
                    combo.Sorted = logCombo.Sorted;
                }
            }
        }

        /// <summary>
        /// Add an item to the combo box at the specified position
        /// </summary>
        /// <param name="listItem">The item to add to the combo</param>
        /// <param name="pos">The position (value &lt;= list count) at which to insert the list item</param>
        public override void InsertItem(Logic.IListItem listItem, int pos)
        {
            ComboBox combo = this.baseControl as ComboBox;
            // A negative position or one past the end appends the item instead of throwing.
            if (pos < 0 || pos >= combo.Items.Count)
            {
                combo.Items.Add(listItem);
            }
            else
            {
                combo.Items.Insert(pos, listItem);
            }
        }

        /// <summary>
        /// Inserts a list of items into the list at a specified position
        /// </summary>
        /// <param name="listItems">The list of Items to be inserted</param>
        /// <param name="pos">The position (value &lt;= list count) at which to insert the range</param>
        public override void InsertRange(List<Logic.IListItem> listItems, int pos)
        {
            ComboBox combo = this.baseControl as ComboBox;
            // An empty list, a negative position or one past the end appends the whole range in a
            // single call.
            if (combo.Items.Count == 0 || pos < 0 || pos >= combo.Items.Count)
            {
                combo.Items.AddRange(listItems.ToArray());
            }
            else
            {
                // BeginUpdate and EndUpdate hold off repainting until every item is inserted.
                combo.BeginUpdate();
                foreach (Logic.IListItem li in listItems)
                {
                    combo.Items.Insert(pos, li);
                    // The position is advanced so the items keep their given order: inserting A, B
                    // at 2 gives A at 2 and B at 3.
                    ++pos;
                }
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// Remove an item from the combo box
        /// </summary>
        /// <param name="listItem">Item to remove from the combo box</param>
        public override void RemoveItem(Logic.IListItem listItem)
        {
            ComboBox combo = this.baseControl as ComboBox;
            combo.Items.Remove(listItem);
        }

        /// <summary>
        /// Remove a range of items from the combo box
        /// </summary>
        /// <param name="startPos">The position of the first item to remove</param>
        /// <param name="count">The number of positions to remove</param>
        public override void RemoveRange(int startPos, int count)
        {
            ComboBox combo = this.baseControl as ComboBox;
            combo.BeginUpdate();
            // The index stays at startPos because each removal shifts the following items down;
            // count items are removed, and a range running past the end throws.
            for (int idx = startPos; idx < startPos + count; idx++)
            {
                combo.Items.RemoveAt(startPos);
            }
            combo.EndUpdate();
        }

        /// <summary>
        /// Replaces an item at the given position
        /// </summary>
        /// <param name="newItem">The item to replace</param>
        /// <param name="pos">The position of the item to replace</param>
        public override void ReplaceItem(Logic.IListItem newItem, int pos)
        {
            ComboBox combo = this.baseControl as ComboBox;
            // A position outside the list throws; unlike InsertItem, no fallback to appending is
            // made.
            combo.Items[pos] = newItem;
        }

        /// <summary>
        /// Clears out all the items in the list
        /// </summary>
        public override void Clear()
        {
            ComboBox combo = this.baseControl as ComboBox;
            combo.Items.Clear();
        }

        /// <summary>
        /// Selects the given item in the combo box, or clears the selection.
        /// </summary>
        /// <param name="item">The item in the list to set as selected</param>
        /// <param name="selected">Whether the item should be selected</param>
        public override void SetSelected(Logic.IListItem item, bool selected)
        {
            ComboBox combo = this.baseControl as ComboBox;
            if (!selected)
            {
                // Clearing the selection sets the index to -1, which OnSelectionChanged does not
                // report.
                combo.SelectedItem = null;
            }
            else
            {
                combo.SelectedItem = item;
            }
        }

        /// <summary>
        /// Handles the BaseControl's SelectedIndexChanged event
        /// </summary>
        /// <param name="o">Control that fired the event</param>
        /// <param name="args">Event arguments</param>
        protected override void OnSelectionChanged(object o, System.EventArgs args)
        {
            ComboBox combo = this.baseControl as ComboBox;
            // A change to no selection (-1) is never sent to the logical control; only selections
            // are reported.
            if (combo.SelectedIndex != -1)
            {
                Logic.IListItem item = (Logic.IListItem)combo.SelectedItem;
                OnBaseControlEvent(this, new Events.ListSelectionArgs(item, true));
            }
        }

        /// <summary>
        /// Gets the index of the item requested
        /// </summary>
        /// <param name="item">The item whose index is required</param>
        /// <returns>The index of the specified item</returns>
        protected override int IndexOf(Logic.IListItem item)
        {
            ComboBox combo = this.baseControl as ComboBox;
            return combo.Items.IndexOf(item);
        }
    }
}
