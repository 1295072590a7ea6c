using System;

namespace PelvoTor.RoamerGUI
{
	using PelvoTor.clr;
	using PelvoTor.CommonGUI;
	using PelvoTor.CommonGUI.OptionsEditor;
	using PelvoTor.Gui;
	using PelvoTor.Gui.Interface;
	using PelvoTor.Gui.Logic;
	using PelvoTor.OdViewDll;
	using System.Windows.Forms;

	/// <summary>
	/// This pairs two buttons. The left one sets the option's stored selection, and the right one
	/// applies the stored selection back to the model.
	/// </summary>
	public class OpSetSelectionControl : OptionDataHandle<LogControlPairT<LogButton, LogButton>>, IDisposable
	{
		public OpSetSelectionControl(Option opt, CreateSettings settings) : base(opt, settings)
		{
			MyControl.LeftControl.Clicked += SetSelection_Clicked;
			MyControl.RightControl.Clicked += UpdateSelectionFromOption_Clicked;
			MyControl.LeftControl.Text = NWString.GetResString("OptionsEditor_OpSetFromSelection");
		}

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			// Determine whether on not the 'current' selection has any selected items in it.
			LcOwDocument doc = Bridge.GetRoamerState();
			// The right button is enabled only when the stored find selection holds at least one
			// path.
			LcOpOptionSet set = Option.GetParentSet(settings.Lock) as LcOpOptionSet;
			LcOpFindSelection such_sel = set.GetFindSelection(Option.Index);
			int num_sel = such_sel.GetSelection(doc).GetNumPaths();
			MyControl.RightControl.Enabled = num_sel != 0;
			MyControl.RightControl.Text = string.Format(NWString.GetResString("OptionsEditor_OpSetSelection{0}"), num_sel.ToString());
		}

		/// <summary>
		/// Gets either the current selection or the selection set selection as a find selection.
		/// </summary>
		/// <param name="asSearchSet">true to use the selection set, false to use the current selection.</param>
		/// <returns>The find selection, or null if it is empty.</returns>
		public static LcOpFindSelection KernelSelection(bool asSearchSet)
		{
			LcOpKernel doc = Bridge.GetRoamerState();
			LcOpFindSelection such = new LcOpFindSelection();
			if (asSearchSet)
			{
				LcOpSelectionElement such_el = LcOpSelectionElement.Get(doc);
				such_el.GetFindSelection(such);
			}
			else
			{
				// Using the current selection.
				LcOpSelection sel = doc.GetSelection();
				such.SetExplicitSelection(sel);
			}

			// An empty selection is returned as null, and both the menu enable checks and
			// SetSelection depend on that.
			return such.IsClear() ? null : such;
		}


		void SetSelection_Clicked(object sender, EventArgs e)
		{
			// The popup menu is shared by every instance, so this records which control the menu
			// command should act on.
			s_menu_instance.Target = this;
			var menu = GetMenu();
			if (menu != null)
			{
				CommandUtils.UpdateCommands();
				menu.Show(Cursor.Position);
			}
			else // if for some hideous reason the menu doesn't exist, at least we can set from selection
			{
				SetSelection(eSelectionMode.FROM_SELECTION);
			}
		}

		static void SetSelectionMenuCall(eSelectionMode from)
		{
			// A weak reference, so the menu does not keep a closed control alive. A collected
			// target makes the command do nothing.
			OpSetSelectionControl owner = s_menu_instance.Target as OpSetSelectionControl;
			if(owner == null)
			{
				return;
			}

			owner.SetSelection(from);
			s_menu_instance.Target = null;
		}

		void SetSelection(eSelectionMode from)
		{
			// Determine where we are to get the selection paths from.
			LcOpFindSelection such = null;
			switch (from)
			{
				case eSelectionMode.FROM_SELECTION: such = KernelSelection(false); break; // current
				case eSelectionMode.FROM_SET: such = KernelSelection(true); break; // search set
				case eSelectionMode.CLEAR: break;
			}

			// A null here, from CLEAR or an empty source, stores an empty find selection in the
			// option.
			if (such == null)
			{
				such = new LcOpFindSelection();
			}

			// The option set is changed only while the option lock is held.
			using (var lock_o = new LcUOptionLock())
			{
				var set_o = Option.GetParentSet(lock_o) as LcOpOptionSet;
				set_o.SetFindSelection(Option.Index, such);
			}

			// Update
			ChangeManager.OptionUpdated(Option);
			ChangeManager.Update();
		}

		void UpdateSelectionFromOption_Clicked(object sender, EventArgs e)
		{
			// Get current option value.
			LcOpFindSelection such = null;
			using (var lock_o = new LcUOptionLock())
			{
				var set_o = Option.GetParentSet(lock_o) as LcOpOptionSet;
				such = set_o.GetFindSelection(Option.Index);
			}

			LcOwDocument doc = Bridge.GetRoamerState();
			// The selection element is edited only while its auto lock is held.
			using (var auto_lock = new LcOpAutoLock(LcOpSelectionElement.GetClass(), doc))
			{
				LcOpSelectionElement sel_el = LcOpSelectionElement.Edit(doc, auto_lock.op_LcOpLock());
				sel_el.Set(such, doc);
			}
		}

		static IMenu GetMenu()
		{
			// The menu and its commands are built once and then shared by all controls.
			if (s_menu == null)
			{
				s_menu = CommandUtils.GetMenu("RoamerGUI_OpSetPopup");

				// Convenience method to set-up a command.
				// Command-enable check for "From Selection";
				// we only allow the operation if there is an model selection to work with.
				CommandUtils.SetUpCommand("RoamerGUI_OpSetClear",
					(ICommand e) => { SetSelectionMenuCall(eSelectionMode.CLEAR); });
				CommandUtils.SetUpCommand("RoamerGUI_OpSetFromSelection",
					(ICommand e) => { SetSelectionMenuCall(eSelectionMode.FROM_SELECTION); },
					(ICommand cmd) => { cmd.Enabled = KernelSelection(false) != null; } );
				CommandUtils.SetUpCommand("RoamerGUI_OpSetFromSelSet",
					(ICommand e) => { SetSelectionMenuCall(eSelectionMode.FROM_SET); },
					(ICommand cmd) => { cmd.Enabled = KernelSelection(true) != null; });
			}
			return s_menu;
		}

		public void Dispose()
		{
			// Only the control that is currently the target clears it, so another control's
			// pending menu call is left alone.
			if (s_menu_instance.Target == this)
			{
				s_menu_instance.Target = null;
			}
		}

		private enum eSelectionMode
		{
			CLEAR,
			FROM_SET,
			FROM_SELECTION
		}

		static WeakReference s_menu_instance = new WeakReference(null);
		private static IMenu s_menu = null;
	}
}
