/*
 * Shows a logical list as a WinForms ListBox and keeps both sides in step. Edits from the logic
 * arrive through the inherited EventReceiver dispatch as InsertItem, RemoveRange and similar
 * calls, and a SelectionModeArgs switches the selection mode. In the other direction, mouse-up and
 * selection-change notifications diff the ListBox's selected items against currentSelection and
 * raise one ListSelectionArgs per item that was deselected or newly selected. SetSelected consults
 * the same list to skip requests that would change nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Physical
{
    public class PhysListBox : PhysListControl
    {
        /// <summary>
        /// Items last reported as selected; OnSelectionChanged diffs against it and updates it, so
        /// repeated calls report each change only once.
        /// </summary>
        List<IListItem> currentSelection = new List<IListItem>();


        protected override void SetBaseControl() {
            ListBox box = new ListBox();

            box.SelectionMode = System.Windows.Forms.SelectionMode.One;
            // The list shows each item's Text property, and the box starts in single selection
            // until Init applies the logical mode.
            box.DisplayMember = "Text";

            baseControl = box;
        }

        public override void Init(ILogicalControl logic)
        {
            base.Init(logic);

            if (logic != null) {
                LogListBox logicBox = logic as LogListBox;

                if (logicBox != null) {
                    ListBox listBox = baseControl as ListBox;

                    listBox.Sorted = logicBox.Sorted;
                    // The mode is set before the selections below, because a single-selection box
                    // would keep only the last of several SetSelected calls.
                    SetSelectionMode(logicBox.SelectionMode);

                    if (logicBox.SelectionMode == NWSelectionMode.Multi)
                    {
                        for (int i = 0; i < logicBox.SelectedItems.Length; i++)
                        {
                            SetSelected(logicBox.SelectedItems[i], true);
                        }
                    }
                }
            }
        }

        public override void InsertItem(IListItem listItem, int pos) {
            ListBox box = baseControl as ListBox;

             // An out-of-range position appends: with three items, pos -1 or 3 both add at the
             // end, while pos 1 inserts before the second item.
             if (pos < 0 || pos >= box.Items.Count) {
                 box.Items.Add(listItem);
             }
             else {
                box.Items.Insert(pos, listItem);
             }
        }

        public override void InsertRange(List<IListItem> listItems, int pos) {
            ListBox box = baseControl as ListBox;

            if (box.Items.Count == 0 || pos < 0 || pos >= box.Items.Count) {
                box.Items.AddRange(listItems.ToArray());
            }
            else {
                // Items go in one at a time at rising positions to keep their order: inserting [a,
                // b] at 1 into [x, y, z] gives [x, a, b, y, z]. BeginUpdate and EndUpdate hold
                // back repainting during the loop.
                box.BeginUpdate();

                foreach (IListItem item in listItems) {
                    box.Items.Insert(pos, item);
                    pos++;
                }

                box.EndUpdate();
            }
        }

        // Remove layout item based on logical ListItem (Reverse)
        public override void RemoveItem(IListItem listItem) {
            ListBox box = baseControl as ListBox;
            box.Items.Remove(listItem);
        }

        public override void RemoveRange(int startPos, int count) {
            ListBox box = baseControl as ListBox;
            box.BeginUpdate();

            // Each RemoveAt shifts later items down, so removing at startPos count times takes out
            // a contiguous block: startPos 2 with count 3 removes the items originally at 2, 3 and
            // 4.
            for (int pos = startPos; pos < startPos + count; pos++) {
                box.Items.RemoveAt(startPos);
            }

            box.EndUpdate();
        }

        public override void ReplaceItem(IListItem newItem, int pos) {
            ListBox box = baseControl as ListBox;
            box.Items[pos] = newItem;
        }

        public override void Clear() {
            ListBox box = baseControl as ListBox;
            box.Items.Clear();
        }


        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListBox box = baseControl as ListBox;

                // This is to ensure:
                // 1.    We don't bork the selection when right click on selection
                // 2.    We do select items when we right click on a non selected item

                int temp = box.IndexFromPoint(e.Location);
                // IndexFromPoint gives -1 when the click hits no item, and the selection is then
                // left alone.
                if (temp != -1)
                {
                    object item = box.Items[temp];
                    if (item != null)
                    {
                        // A right click on an already selected item leaves the current selection
                        // intact, so a multi-item selection survives; only an unselected item is
                        // made the selected item.
                        if (!box.SelectedItems.Contains(item))
                        box.SelectedItem = item;
                    }
                }
            }
            
            base.OnMouseDown (sender, e);
        }

        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the mouse re-runs the diff; because it compares against currentSelection,
            // changes already reported by the selection-changed event are not raised again.
            OnSelectionChanged(sender, e);

            base.OnMouseUp(sender, e);
        }

        /// <summary>
        /// Compares the ListBox selection with currentSelection and reports every deselection and
        /// selection since the last call.
        /// </summary>
        protected override void OnSelectionChanged(object o, EventArgs args)
        {
            // ------------------------------
            // Process any deselected items 
            // ------------------------------
            for (int i = currentSelection.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards because matching entries are removed from
                // currentSelection inside it; all deselections are raised before any new
                // selection.
                object previouslySelected = currentSelection[i];
                if (!((ListBox)(baseControl)).SelectedItems.Contains(previouslySelected))
                {
                    currentSelection.Remove((IListItem)previouslySelected);
                    OnBaseControlEvent(this, new ListSelectionArgs((IListItem)previouslySelected, false));
                }
            }

            // ------------------------------
            // Process selected items
            // ------------------------------
            foreach (IListItem item in ((ListBox)(baseControl)).SelectedItems)
            {
                if (!currentSelection.Contains(item))
                {
                    currentSelection.Add (item);
                    OnBaseControlEvent(this, new ListSelectionArgs(item, true));
                }                  
            }
        }

        public override void SetSelected(IListItem item, bool selected) {
            // These two checks return early when currentSelection already matches the request, for
            // example when selecting an item already recorded as selected.
            if (currentSelection.Contains(item))
                if (selected)
                    return;

            if (!currentSelection.Contains(item))
                if (!selected)
                    return;

            ListBox box = baseControl as ListBox;
            
            // A null item clears the whole selection, but only when selected is true:
            // SetSelected(null, false) has already returned above, since currentSelection only
            // holds items taken from the box's selection.
            if (item != null) {
                int pos = box.Items.IndexOf(item);
                box.SetSelected(pos, selected);
            }
            else {
                box.ClearSelected();
            }
        }

        public override void EventReceiver(object sender, EventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            // Only mode changes are handled here; list edits and selections fall through to the
            // PhysListControl dispatch.
            SelectionModeArgs modeArgs = e as SelectionModeArgs;

            if (modeArgs != null)
                SetSelectionMode(modeArgs.Mode);
            else {
                base.EventReceiver(sender, e);
            }
        }

        /// <summary>
        /// Maps the logical mode to the ListBox mode; Multi maps to extended selection. Unknown
        /// modes leave the mode unchanged.
        /// </summary>
        public virtual void SetSelectionMode(NWSelectionMode newMode) {
            ListBox box = baseControl as ListBox;

            switch (newMode) {
                case NWSelectionMode.Multi:
                    box.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
                    break;
                case NWSelectionMode.None:
                    box.SelectionMode = System.Windows.Forms.SelectionMode.None;
                    break;
                case NWSelectionMode.One:
                    box.SelectionMode = System.Windows.Forms.SelectionMode.One;
                    break;
            }
        }

        /// <summary>
        /// Returns -1 when the item is not in the box.
        /// </summary>
        protected override int IndexOf(IListItem item) {
            ListBox box = baseControl as ListBox;
            return box.Items.IndexOf(item);
        }
    }
}
