using clr = PelvoTor.clr;
using System;
using System.Collections.Generic;
using System.Drawing;

using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;

namespace PelvoTor.CommonGUI.OptionsEditor
{
	/// <summary>Presents a combo box which allows a suitable enumeration value to be selected.</summary>
	public class EnumControl : OptionDataHandle<LogCombo>
	{
		/// <summary>
		/// Set while Refresh rebuilds the list, so the selection events it raises are not submitted
		/// back as user changes.
		/// </summary>
		private bool m_is_updating;

		public EnumControl(Option data, CreateSettings settings)
			: base(data, settings)
		{
			MyControl.SelectionUpdated +=
				new SelectionHandler(SelectionUpdated);
		}					

		// These don't stretch, because of the default issue with the list control.  A default list control
		// will completely fill its layout slot, unlike the other controls where the default is just to choose the minimum size.
		public override bool ShouldStretch()
		{
			return false;
		}

		public override void Refresh(
			CreateSettings settings, RefreshState stateSettings)
		{
			m_is_updating = true;

			// The current value is read before the list is rebuilt, so it can be matched against
			// each new item below.
			clr.LcUName new_name = Option.GetAsData(
				settings.Lock, stateSettings).GetSafeName();

			List<KeyValuePair<string, string>> vals = EnumValues(Option);

			LogCombo comb = MyControl;

			// The list is rebuilt on every refresh, so the items always reflect the option's
			// current enumeration.
			comb.Clear();

			int num_items = vals.Count;
			Font t_font = DisplaySettings.DialogFont;
			int max_width = 0;
			List<IListItem> items = new List<IListItem>();

			// Stays -1 when the current value matches no item, so nothing is selected unless the
			// list is locked.
			int val_index = -1;

			for (int i = 0; i != num_items; i++)
			{
				KeyValuePair<string,string> kvp = vals[i];

				clr.LcUName nm = new clr.LcUName();
				nm.SetName(kvp.Key);
				nm.SetUserName(kvp.Value);

				IListItem item = new NWListItem(kvp.Value, nm);
				items.Add(item);

				// The selected item might not be the first one;
				// Find it and then select it.

				if (new_name.Equals(nm))
				{
					val_index = i;
				}

				Size t_size = System.Windows.Forms.TextRenderer.MeasureText(kvp.Value, t_font);

				int w = t_size.Width;

				if (w > max_width)
				{
					max_width = w;
				}
			}

			// Width is the widest display text plus 20, so a longest label 130 wide gives a combo
			// 150 wide; the height is kept.
			comb.Size = new Size(max_width + 20, comb.Size.Height);

			comb.InsertRange(items, 0);
			comb.SelectedIndex = val_index;

			// If there's only one option, don't allow any more
			// selections: 

			bool is_locked = (num_items == 1);

			Locked = is_locked;

			if (is_locked)
			{
				comb.SelectedIndex = 0;

				if (stateSettings != null)
				{
					stateSettings.Enabled = false;
				}
			}
			// Cleared only at the end; an exception earlier in Refresh leaves it set and later
			// user selections are ignored.
			m_is_updating = false;
		}

		/// <summary>
		/// Find out all the possible values that the given <see cref="Option">option</see>
		/// could take as a list (as 'name', 'userName' pairs):
		/// </summary>
		public static List<KeyValuePair<string, string>> EnumValues(Option key)
		{
			List<KeyValuePair<string, string>> vals = new List<KeyValuePair<string,string>>();

			clr.LcUNameRefPtrVector t_vector = new clr.LcUNameRefPtrVector();

			using (clr.LcUOptionLock oplock = new clr.LcUOptionLock())
			{
				clr.LcUOptionSet parent = key.GetParentSet(oplock);
				parent.EnumerateNameValues(key.Index, t_vector);

				// Declared outside the loop but assigned on every pass, so no value carries over
				// between items.
				string raw_user_name = null;

				int num_names = t_vector.Size();

				for (int i = 0; i != num_names; i++)
				{
					clr.LcUName nm = t_vector.ItemAt(i);

					string underlying_name = nm.GetName();
					raw_user_name = nm.GetUserNameW();

					if (string.IsNullOrEmpty(raw_user_name))
					{
						raw_user_name = underlying_name;
					}

					vals.Add(new KeyValuePair<string, string>(underlying_name, raw_user_name));
				}
			}

			return vals;
		}

		/// <summary>
		/// Attempts to submit a change to an option.  If it is a valid change, true is returned,
		/// false otherwise.
		/// </summary>
		public static bool Submit(Option opt, clr.LcUName new_name, ChangeManager manager)
		{
			bool success = true;

			using (clr.LcUOptionLock oplock = new clr.LcUOptionLock())
			{
				clr.LcUNameRefPtrVector t_vector = new clr.LcUNameRefPtrVector();
				clr.LcUOptionSet parent = opt.GetParentSet(oplock);
				parent.EnumerateNameValues(opt.Index, t_vector);

				clr.LcUData data = opt.GetAsData(oplock);

				clr.LcUData new_data = new clr.LcUData();
				new_data.SetName(new_name);

				// Only set if there's a change:

				if (!new_data.Equals(data))
				{
					success = manager.SetDataAt(opt, new_data);
					// Trust the submission method to reset the text of the leaf control
				}
			}
			return success;
		}

		private void SelectionUpdated(IListItem listItem, bool selected)
		{
			// No updates if it's all for our benefit
			if (m_is_updating)
			{
				return;
			}

			// Deselection events submit nothing, because only the newly selected item carries the
			// new value.
			clr.LcUName new_name = null;

			if (selected)
			{
				new_name = (clr.LcUName)listItem.Data;

				bool success = Submit(Option, new_name, ChangeManager);

				// Set the validity according to whether that submission succeeded.
				ChangeManager.SetIsInvalid(this, !success);
			}
		}
	}
}
