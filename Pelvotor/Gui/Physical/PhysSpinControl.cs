/*
 * Shows a list of IListItem objects in a WinForms DomainUpDown and keeps a reasonable selection
 * while items are inserted, removed, replaced or cleared. Most edits note the selected item before
 * changing Items and assign a selection back afterwards, falling back to a neighbouring item when
 * the selected one is removed. Selection changes that leave an item selected are forwarded to the
 * logic as ListSelectionArgs through OnBaseControlEvent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Physical
{
    public class PhysSpinControl : PhysListControl
    {
        protected override void SetBaseControl()
        {
            baseControl = new DomainUpDown();
        }

        protected override void ConnectBaseControl()
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;
            pCtrl.SelectedItemChanged += OnSelectionChanged;
        }

        // interface overrides
        public override void InsertItem(IListItem listItem, int pos)
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;
            object prevSel = pCtrl.SelectedItem;
            // A negative position, or one at or beyond the count, appends the item. Example: with
            // 3 items, pos 3 or pos -1 adds at the end.
            if (pos < 0 || pos >= pCtrl.Items.Count)
            {
                pCtrl.Items.Add(listItem);
            }
            else
            {
                pCtrl.Items.Insert(pos, listItem);
            }

            pCtrl.SelectedItem = prevSel;
        }

        public override void InsertRange(List<IListItem> listItems, int pos)
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;
            object prevSel = pCtrl.SelectedItem;
            // When the range is appended, the selection is not reassigned; only the positional
            // insert restores it.
            if (pCtrl.Items.Count == 0 || pos < 0 || pos >= pCtrl.Items.Count)
            {
                pCtrl.Items.AddRange(listItems);
            }
            else
            {
                pCtrl.Items.InsertRange(pos, listItems);
                pCtrl.SelectedItem = prevSel;
            }
        }

        public override void RemoveItem(IListItem listItem)
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;

            // preserve selection
            object newSel = pCtrl.SelectedItem;
            // When the selected item is the one being removed, the next item is chosen, then the
            // previous one, then nothing. Example: with A, B, C and C selected at index 2, no next
            // item exists, so B is chosen.
            if (newSel == listItem)
            {
                if (pCtrl.Items.Count > pCtrl.SelectedIndex + 1)
                {
                    newSel = pCtrl.Items[pCtrl.SelectedIndex + 1];
                }
                else if (pCtrl.SelectedIndex > 0)
                {
                    newSel = pCtrl.Items[pCtrl.SelectedIndex - 1];
                }
                else
                {
                    newSel = null;
                }
            }

            pCtrl.Items.Remove(listItem);
            pCtrl.SelectedItem = newSel;
        }

        public override void RemoveRange(int startPos, int count)
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;

            // preserve selection
            object newSel = null;
            // A selection outside [startPos, startPos + count) is kept. Otherwise the first item
            // after the range is chosen, then the one before it, then nothing. Example: with 5
            // items, index 2 selected, and removing 1..2, item 3 is chosen.
            if (pCtrl.SelectedIndex < startPos || pCtrl.SelectedIndex >= startPos + count)
            {
                newSel = pCtrl.SelectedItem;
            }
            else if (pCtrl.Items.Count > startPos + count)
            {
                newSel = pCtrl.Items[startPos + count];
            }
            else if (startPos > 0)
            {
                newSel = pCtrl.Items[startPos-1];
            }
            else
            {
                newSel = null;
            }

            pCtrl.Items.RemoveRange(startPos, count);
            pCtrl.SelectedItem = newSel;
        }

        public override void ReplaceItem(IListItem newItem, int pos)
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;
            // The item is replaced in place and the selection is not adjusted.
            pCtrl.Items[pos] = newItem;
        }

        public override void Clear()
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;
            pCtrl.Items.Clear();
            pCtrl.SelectedItem = null;
        }

        public override void SetSelected(IListItem item, bool selected)
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;
            if (!selected)
            {
                // Deselecting clears the current selection whichever item is passed.
                pCtrl.SelectedItem = null;
            }
            else
            {
                pCtrl.SelectedItem = item;
            }
        }
        // end interface

        protected void OnSelectionChanged(object sender, EventArgs e)
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;
            // Index -1, as after Clear or removal of the last item, is not forwarded. Every
            // forwarded event carries selected = true.
            if (pCtrl.SelectedIndex != -1)
            {
                IListItem item = (IListItem)pCtrl.SelectedItem;
                OnBaseControlEvent(this, new ListSelectionArgs(item, true));
            }
        }

        protected override int IndexOf(IListItem item)
        {
            DomainUpDown pCtrl = baseControl as DomainUpDown;
            // The lookup uses the item collection's own equality search and returns -1 when the
            // item is absent.
            return pCtrl.Items.IndexOf(item);
        }
    }
}
