using System;
using System.Windows.Forms;

using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;

namespace PelvoTor.Gui.Physical
{
	/// <summary>
	/// Implements a ListBox Control
	/// </summary>
	public class PhysCheckedListBox : PhysListBox
	{
		#region Methods

		protected override void SetBaseControl()
		{
			CheckedListBox checked_list = new CheckedListBox();
			// Single selection keeps item selection separate from the check state, which is driven
			// by the logic.
			checked_list.SelectionMode = SelectionMode.One;
			// Items are shown through their Text property, so each entry must expose one.
			checked_list.DisplayMember = "Text";
			baseControl = checked_list;
		}

		protected override void ConnectBaseControl()
		{
			CheckedListBox checked_list = baseControl as CheckedListBox;
			checked_list.ItemCheck += new ItemCheckEventHandler(OnItemChecked);
			base.ConnectBaseControl();
		}

		/// <summary>
		/// Initialise the control from the specified logical control
		/// </summary>
		/// <param name="logic"></param>
		public override void Init(ILogicalControl logic)
		{
			base.Init(logic);

			if (logic != null)
			{
				LogCheckedListBox checked_list_logic = logic as LogCheckedListBox;
				if (checked_list_logic != null)
				{
					// Set the properties which effect the list representation

					CheckedListBox checked_list = baseControl as CheckedListBox;

					// Set up the initial checked state
					for (int i = 0; i < checked_list.Items.Count; ++i)
					{
						// Every item is cleared first, so only the logic's CheckedItems end up
						// set.
						checked_list.SetItemChecked(i, false);
					}

					foreach (IListItem checked_item in checked_list_logic.CheckedItems)
					{
						// There's no direct method to control the indeterminate checked state
						// so use the extended method instead.
						SetCheckState(
							checked_item,
							checked_list_logic.GetCheckState(checked_item)
						);
					}
				}
			}
		}

		/// <summary>
		/// Receive events sent to this control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void EventReceiver(object sender, EventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");

			ListItemCheckArgs check_args = e as ListItemCheckArgs;
			if (check_args != null)
			{
				SetCheckState(check_args.Item, check_args.CheckState);
			}
			else
				base.EventReceiver(sender, e);
		}

		/// <summary>
		/// Set the check state of the specified item and push
		/// back to the logic
		/// </summary>
		/// <param name="item"></param>
		/// <param name="state"></param>
		public virtual void SetCheckState(IListItem item, NWCheckState state)
		{
			if (item == null)
				return;

			CheckedListBox checked_list = baseControl as CheckedListBox;

			// An item not in the list gives index -1, and GetItemCheckState then throws, so the
			// item must already be in Items.
			int selected_index = checked_list.Items.IndexOf(item);
			CheckState current_state = checked_list.GetItemCheckState(selected_index);
			CheckState new_state = CheckState.Indeterminate;

			switch (state)
			{
				case NWCheckState.Checked:
					new_state = CheckState.Checked;
					break;
				
				case NWCheckState.Unchecked:
					new_state = CheckState.Unchecked;
					break;
				
				case NWCheckState.Indeterminate:
					new_state = CheckState.Indeterminate;
					break;

				default:
					// Invalid state
					return;
			}

			// Setting the box only on a change limits ItemCheck events, because each
			// SetItemCheckState call raises one that is sent back to the logic.
			if (current_state != new_state)
			{
				// Set the visual representation
				checked_list.SetItemCheckState(selected_index, new_state);
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Handles choosing the item check state
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnItemChecked(object sender, ItemCheckEventArgs e)
		{
			CheckedListBox checked_list = baseControl as CheckedListBox;

			// A negative index has no item to map, so the event is dropped.
			if (e.Index < 0)
				return;

			IListItem item = (IListItem)checked_list.Items[e.Index];
			NWCheckState state;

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
					// Invalid state
					return;
			}

			// The new state is reported before the box applies it, since ItemCheck fires ahead of
			// the change.
			OnBaseControlEvent(this, new ListItemCheckArgs(item, state));
		}

		#endregion
	}
}
