using System;
using System.Collections.Generic;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Logic;

namespace PelvoTor.Gui.Physical
{
	/// <summary>
	/// Forwards appropriate events coming from this control to the Logic
	/// control, thereby only exposing the Notify() method
	/// </summary>
	public class PhysSpinControl : PhysListControl
	{
		/// <summary>
		/// Set the internal base control object reference.
		/// </summary>
		protected override void SetBaseControl()
		{
			// The spin control is a DomainUpDown, so its items are stored as IListItem objects and
			// shown through their ToString.
			baseControl = new System.Windows.Forms.DomainUpDown();
		}

		/// <summary>
		/// Connect the base control to any events required.
		/// </summary>
		protected override void ConnectBaseControl()
		{
			System.Windows.Forms.DomainUpDown base2Control =
				baseControl as System.Windows.Forms.DomainUpDown;
			base2Control.SelectedItemChanged += OnSelectionChanged;
		}

		/// <summary>
		/// Insert an item into a valid position in the list
		/// </summary>
		/// <param name="listItem">The item to insert</param>
		/// <param name="pos">Position in list to insert at</param>
		public override void InsertItem(IListItem listItem, int pos)
		{
			System.Windows.Forms.DomainUpDown base2Control =
				baseControl as System.Windows.Forms.DomainUpDown;
			// Out-of-range positions, including negative ones, append to the end, matching the
			// logic list's own insert rule.
			if (pos < 0 || pos >= base2Control.Items.Count)
				base2Control.Items.Add(listItem);
			else
				base2Control.Items.Insert(pos, listItem);
		}

		/// <summary>
		/// Insert a list of items at a specified position.
		/// </summary>
		/// <param name="listItems"></param>
		/// <param name="pos"></param>
		public override void InsertRange(List<IListItem> listItems, int pos)
		{
			System.Windows.Forms.DomainUpDown base2Control =
				baseControl as System.Windows.Forms.DomainUpDown;
			// Inserting into an empty list or at an out-of-range position falls back to AddRange,
			// so the DomainUpDown is never asked to insert past its end.
			if ((base2Control.Items.Count == 0) || pos < 0 || pos >= base2Control.Items.Count)
				base2Control.Items.AddRange(listItems.ToArray());
			else
				base2Control.Items.InsertRange(pos, listItems.ToArray());
		}

		/// <summary>
		/// Remove a list item from the underlying list
		/// </summary>
		/// <param name="listItem"></param>
		public override void RemoveItem(IListItem listItem)
		{
			System.Windows.Forms.DomainUpDown base2Control =
				baseControl as System.Windows.Forms.DomainUpDown;
			base2Control.Items.Remove(listItem);
		}

		/// <summary>
		/// Remove a range of items from the underlying list.
		/// </summary>
		/// <param name="startPos">The starting position</param>
		/// <param name="count">The number of items to remove from the starting position.</param>
		public override void RemoveRange(int startPos, int count)
		{
			System.Windows.Forms.DomainUpDown base2Control =
				baseControl as System.Windows.Forms.DomainUpDown;
			// No range check is made here; the start and count must already have been checked
			// against the logic list, whose removal precedes this one.
			base2Control.Items.RemoveRange(startPos, count);
		}

		/// <summary>
		/// Replace the existing item at a given index
		/// </summary>
		/// <param name="newItem">The item to replace the existing</param>
		/// <param name="pos">Position in list to replace</param>
		public override void ReplaceItem(IListItem newItem, int pos)
		{
			System.Windows.Forms.DomainUpDown base2Control =
				baseControl as System.Windows.Forms.DomainUpDown;
			// Assigning by index replaces the slot in place; pos must be within range or the item
			// collection throws.
			base2Control.Items[pos] = newItem;
		}

		/// <summary>
		/// Clears the current listing completely
		/// </summary>
		public override void Clear()
		{
			System.Windows.Forms.DomainUpDown base2Control =
				baseControl as System.Windows.Forms.DomainUpDown;
			base2Control.Items.Clear();
		}

		/// <summary>
		/// Set the given item as the selected item.
		/// </summary>
		/// <param name="item">The list item to be selected</param>
		/// <param name="selected">True if the item is to be selected</param>
		public override void SetSelected(IListItem item, bool selected)
		{
			System.Windows.Forms.DomainUpDown base2Control =
					baseControl as System.Windows.Forms.DomainUpDown;
			// Deselecting clears the whole displayed selection, not only this item, because the
			// spin control shows one value at a time.
			if (!selected)
				base2Control.SelectedItem = null;
			else
				base2Control.SelectedItem = item;
		}

		/// <summary>
		/// Controller handler for events coming from the control,
		/// we will handle requests to send items to and from
		/// this control to a logic controller.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void OnSelectionChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.DomainUpDown base2Control =
					baseControl as System.Windows.Forms.DomainUpDown;
			// An index of -1 means nothing is chosen, and that state is not forwarded, so clearing
			// the selection never reaches the logic control.
			if (base2Control.SelectedIndex != -1)
			{
				// The cast assumes every item was added through these methods as an IListItem; any
				// other object here would throw.
				IListItem newSelection = (IListItem)base2Control.SelectedItem;
				OnBaseControlEvent(this, new ListSelectionArgs(newSelection, true));
			}
		}

		/// <summary>
		/// Positions are looked up in the physical item collection, which may differ from the logic
		/// order when the logic list is sorted.
		/// </summary>
		protected override int IndexOf(IListItem item)
		{
			System.Windows.Forms.DomainUpDown base2Control =
					baseControl as System.Windows.Forms.DomainUpDown;
			return base2Control.Items.IndexOf(item);
		}
	}
}
