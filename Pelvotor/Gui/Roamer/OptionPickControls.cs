/*
 * Provides three option editor controls: a 3D point entry with a button to pick the point in the
 * view, two buttons that store the current selection in an option set and copy it back, and a
 * drop-down that chooses a saved item for an option. Refresh reads the option's value into each
 * control. A user edit writes through the parent LcOpOptionSet under a new LcUOptionLock, then
 * calls ChangeManager.OptionUpdated and then Update. The selection buttons share one static popup
 * menu, and a weak reference records which control opened it so that the static command handlers
 * can reach that control. The saved item drop-down gets its tree from the saved items element that
 * GetRootFrom returns for the option.
 */
namespace Autodesk.Pelvotor.Gui.Roamer {

	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Api;
	using Autodesk.Pelvotor.Gui.Command;
	using Autodesk.Pelvotor.Gui.Interface;
	using Autodesk.Pelvotor.OdViewDll;
	using Common;
	using Common.OptionsEditor;
	using Application = Api.Application;
	using Interop = Api.Interop;
	using LogUI = Autodesk.Pelvotor.Gui.Logic;

	/// <summary>
	/// Point entry with a button to pick the point in the view
	/// </summary>
	public class Point3dPickerControl : ControlHandleT<LogUI.LogControlPairT<VecEntryControl, LogUI.LogButton>> {
		public Point3dPickerControl( Option data, CreateSettings settings ) : base(data, settings) {
			MyControl.LeftControl.SetCaptions(VecEntryControl.XYZLabels);
			MyControl.LeftControl.ControlChanged += MyControl_ControlChanged;
			// The vector entry does not use file units; the values go through Point3dControl with
			// the unit held in m_unit.
			MyControl.LeftControl.UseFileUnits = false;
			MyControl.RightControl.Text = Application.Resources.GetStringSafe("RoamerGUI_Point3dPick");
			MyControl.RightControl.Clicked += RightControl_Clicked;
		}

		public override void Refresh( CreateSettings settings, RefreshState stateSettings ) {
			// The linear unit preference is read again on each refresh, and edits use it until the
			// next refresh.
			m_unit = Interop.LcOaUnitProps.GetLinearUnitPref();
			Point3dControl.UpdateVec(MyControl.LeftControl, Option, m_unit, settings.Lock);
		}

		private void MyControl_ControlChanged( object sender, EventArgs e ) {
			// Uses the unit from the last Refresh; before the first Refresh, m_unit holds the
			// default value of Units.
			Point3dControl.ControlChanged(MyControl.LeftControl, Option, ChangeManager, this, m_unit);
		}

		private void RightControl_Clicked( object sender, EventArgs e ) {
			// When PickPoint returns null, nothing is written.
			Point3D pick = Bridge.PickPoint();
			if (pick != null) {
				Interop.LcOwDocument state = Application.MainDocument.State;
				// The picked point is given in the partition's linear units; it is scaled to
				// meters before it is stored in the option.
				Vector3D new_values = VecUtils.ScaleUnits(pick.ToVector3D(),
					state.GetPartition().GetLinearUnits(), Units.Meters);
				Point3dControl.SetPoint(new_values, Option, ChangeManager, this);
			}
		}

		private Units m_unit;
	}

	/// <summary>
	/// Buttons to store a selection in an option and to restore it
	/// </summary>
	public class OpSetSelectionControl :
		OptionDataHandle<LogUI.LogControlPairT<LogUI.LogButton, LogUI.LogButton>>, IDisposable {
		/// <summary>
		/// CLEAR stores an empty selection; FROM_SET and FROM_SELECTION copy the document's current
		/// selection in the two ways KernelSelection offers.
		/// </summary>
		private enum eSelectionMode {
			CLEAR,
			FROM_SET,
			FROM_SELECTION
		}

		public OpSetSelectionControl( Option opt, CreateSettings settings ) : base(opt, settings) {
			MyControl.LeftControl.Clicked += SetSelection_Clicked;
			MyControl.RightControl.Clicked += UpdateSelectionFromOption_Clicked;
			MyControl.LeftControl.Text = Application.Resources.GetStringSafe("OptionsEditor_OpSetFromSelection");
		}

		public override void Refresh( CreateSettings settings, RefreshState stateSettings ) {
			Interop.LcOwDocument state = Application.MainDocument.State;
			Document doc = Application.MainDocument;
			var set = Option.GetParentSet(settings.Lock) as Interop.LcOpOptionSet;
			// The stored find selection is found by the option's index in its parent set.
			Selection sel = set.GetFindSelection(Option.Index);
			int num_items = sel.GetSelectedItems(doc).Count;
			// Copying the stored selection back is only possible when it resolves to at least one
			// item in the main document, and the button caption shows that count.
			MyControl.RightControl.Enabled = (num_items != 0);
			MyControl.RightControl.Text = string.Format(
					Application.Resources.GetStringSafe("OptionsEditor_OpSetSelection{0}"),
					num_items.ToString()
				);
		}

		/// <summary>
		/// True returns a CreateCopy of the current selection; false builds a new Selection from
		/// only its SelectedItems. A clear result becomes null, so the menu's can-execute handlers
		/// can disable entries when nothing is selected.
		/// </summary>
		public static Selection KernelSelection( bool asSearchSet ) {
			Document doc = Application.MainDocument;
			Selection result;
			if (asSearchSet) {
				result = doc.CurrentSelection.CreateCopy();
			} else {
				ModelItemCollection selected = doc.CurrentSelection.SelectedItems;
				result = new Selection();
				result.CopyFrom(selected);
			}
			if (result.IsClear) {
				return null;
			}
			return result;
		}

		/// <summary>
		/// Holds the control that last opened the shared menu; a weak reference does not keep that
		/// control alive.
		/// </summary>
		private static WeakReference s_menu_instance = new WeakReference(null);
		/// <summary>
		/// Created once by GetMenu and then reused by every instance.
		/// </summary>
		private static IPopupMenu s_menu = null;

		private void SetSelection_Clicked( object sender, EventArgs e ) {
			// Set before the menu is shown, because the static command handlers find the target
			// control only through s_menu_instance.
			s_menu_instance.Target = this;
			IPopupMenu menu = GetMenu();
			if (menu != null) {
				menu.ShowPopupMenu(Cursor.Position, string.Empty);
			} else {
				// Without a menu, the current selection is stored directly.
				SetSelection(eSelectionMode.FROM_SELECTION);
			}
		}

		private static void SetSelectionMenuCall( eSelectionMode from ) {
			var ctrl = s_menu_instance.Target as OpSetSelectionControl;
			// Does nothing if the target was collected or cleared, for example by Dispose.
			if (ctrl == null) {
				return;
			}
			ctrl.SetSelection(from);
			// Cleared after use, so a later command does nothing unless the menu is opened again.
			s_menu_instance.Target = null;
		}

		private void SetSelection( eSelectionMode from ) {
			Selection new_selection = null;
			switch (from) {
				case eSelectionMode.FROM_SELECTION:
					new_selection = KernelSelection(false);
					break;
				case eSelectionMode.FROM_SET:
					new_selection = KernelSelection(true);
					break;
				case eSelectionMode.CLEAR:
					break;
			}
			// An empty current selection (null from KernelSelection) and CLEAR both end as an
			// empty Selection, so the option is overwritten in every mode.
			if (new_selection == null) {
				new_selection = new Selection();
			}
			using (var add_lock = new Interop.LcUOptionLock()) {
				var change_item = (Option.GetParentSet(add_lock)) as Interop.LcOpOptionSet;
				change_item.SetFindSelection(Option.Index, new_selection);
			}
			// The lock is released before ChangeManager is notified.
			ChangeManager.OptionUpdated(Option);
			ChangeManager.Update();
		}

		private void UpdateSelectionFromOption_Clicked( object sender, EventArgs e ) {
			Selection option_selection = null;
			using (var add_lock = new Interop.LcUOptionLock()) {
				var change_item = (Option.GetParentSet(add_lock)) as Interop.LcOpOptionSet;
				option_selection = change_item.GetFindSelection(Option.Index);
			}
			// Only the document selection changes here, so ChangeManager is not notified.
			Application.MainDocument.CurrentSelection.CopyFrom(option_selection);
		}

		private static IPopupMenu GetMenu() {
			// If CommandUtils.GetMenu returns null, s_menu stays null and the whole setup runs
			// again on the next call.
			if (s_menu == null) {
				s_menu = CommandUtils.GetMenu("RoamerGUI_OpSet_ContextMenu");
				// Clear has no can-execute handler, so it is never disabled by this code.
				CommandUtils.SetUpCommand("RoamerGUI_OpSetClear", new CommandExecuteHandler(( command ) => {
					SetSelectionMenuCall(eSelectionMode.CLEAR);
				}), null);
				CommandUtils.SetUpCommand("RoamerGUI_OpSetFromSelection",
					new CommandExecuteHandler(( cmd ) => {
						SetSelectionMenuCall(eSelectionMode.FROM_SELECTION);
					}),
					new CommandCanExecuteHandler(( cmd ) => {
						cmd.Enabled = KernelSelection(false) != null;
					})
				);
				CommandUtils.SetUpCommand("RoamerGUI_OpSetFromSelSet",
					new CommandExecuteHandler(( cmd ) => {
						SetSelectionMenuCall(eSelectionMode.FROM_SET);
					}),
					new CommandCanExecuteHandler(( cmd ) => {
						cmd.Enabled = KernelSelection(true) != null;
					})
				);
			}
			return s_menu;
		}

		public void Dispose() {
			// Clears the shared target only when it is this instance, so disposing another control
			// keeps a pending menu's target.
			if (s_menu_instance.Target == this) {
				s_menu_instance.Target = null;
			}
		}
	}

	/// <summary>
	/// Drop down to choose a saved item for an option
	/// </summary>
	public class OpSetItemPathControl :
		OptionDataHandle<SavedItemsCombo<SavedItem>> {
		public OpSetItemPathControl( Option opt, CreateSettings settings ) : base(opt, settings) {
			MyControl.SelectionChanged += MyControl_SelectionChanged;
		}

		/// <summary>
		/// True while Refresh sets the selected item, so that MyControl_SelectionChanged does not
		/// write that change back as a user edit.
		/// </summary>
		private bool m_refreshing;

		/// <summary>
		/// Shortens the path to fit in the provided control width.
		/// </summary>
		/// <param name="path">path</param>
		/// <param name="width">Rectangle width</param>
		/// <param name="font">Font used to measure the text</param>
		/// <returns>Truncated path</returns>
		public static string TruncatedPathString( string path, int width, Font font ) {
			// Components are separated by newlines and shown joined by backslashes, for example
			// "A\nB\nC" becomes "A\B\C".
			string path_components_separated = path.Replace('\n', '\\');
			//If the string is short enough, don't bother doing anything.
			if (TextRenderer.MeasureText(path_components_separated, font).Width < width) {
				return path_components_separated;
			}
			// From here on the components must fit in the width minus the width of "...". For
			// example, with width 100 and "..." measuring 12, the limit is 88.
			string[] path_components = path.Split(new char[] { '\n' });
			//the rescued text
			string result = "";
			//'...' Is used as prefix
			int title_length = TextRenderer.MeasureText("...", font).Width;
			int count = path_components.Length;
			//Add components from the end while they fit
			for (int idx_end = count - 1; idx_end >= 0; --idx_end) {
				string component = path_components[idx_end];
				// For "A\nB\nC", the first candidate is "C\", then "B\C\". If "B\C\" exceeds the
				// limit, the result is "...C\". If even "C\" is too wide, the result is "...".
				string conjunction = component + "\\" + result;
				if (TextRenderer.MeasureText(conjunction, font).Width > width - title_length) {
					return "..." + result;
				}
				result = conjunction;
			}
			// Reached only when every component fits the reduced width while the full string did
			// not fit the whole width. Then only "..." and the last component are returned.
			return "..." + path_components[count - 1];
		}

		/// <summary>
		/// Fires when the selected item changes
		/// </summary>
		private void MyControl_SelectionChanged( object sender, EventArgs e ) {
			if (m_refreshing) {
				return;
			}
			using (var change_lock = new Interop.LcUOptionLock()) {
				var parent_op_set = Option.GetParentSet(change_lock) as Interop.LcOpOptionSet;
				// The option's index is looked up by its internal name in the parent set.
				int my_index = parent_op_set.FindOption(Option.GetInternalName(change_lock));
				//Get the selected item
				SavedItem selected = MyControl.SelectedItem;

				var elems = GetRootFrom(parent_op_set, my_index);
				// Without a saved items element for this option, the selection change is not
				// stored.
				if (elems == null) {
					return;
				}
				//Create path
				var saved_item = new SavedItemReference();
				// The selected item's path is built relative to that element; ChangeManager is
				// notified while the lock is still held.
				elems.MakePath(selected, saved_item);
				parent_op_set.SetElementItemPath(my_index, saved_item);
				ChangeManager.OptionUpdated(Option);
				ChangeManager.Update();
			}
		}

		public override void Refresh( CreateSettings settings, RefreshState stateSettings ) {
			m_refreshing = true;
			// The tree interface is created on the first refresh only and is kept after that.
			if (MyControl.Interface == null) {
				MyControl.Interface = new OpSetItemRoot(Option);
			}
			bool enabled = RefreshI(settings, stateSettings);
			if (stateSettings != null) {
				// The control is disabled when RefreshI finds no saved items element for the
				// option.
				stateSettings.Enabled = enabled;
			}
			m_refreshing = false;
		}

		/// <summary>
		/// Select the item stored in the option
		/// </summary>
		private bool RefreshI( CreateSettings settings, RefreshState stateSettings ) {
			var parent_op_set = Option.GetParentSet(settings.Lock) as Interop.LcOpOptionSet;
			int my_index = parent_op_set.FindOption(Option.GetInternalName(settings.Lock));
			SavedItemReference item_path = parent_op_set.GetElementItemPath(my_index);
			var elems = GetRootFrom(parent_op_set, my_index);
			if (elems == null) {
				return false;
			}
			// The stored path is resolved against the element, and the resulting item becomes the
			// combo's selection.
			SavedItem item = elems.Get(item_path);
			MyControl.SelectedItem = item;
			return true;
		}

		/// <summary>
		/// Lets the combo browse the option's saved item tree: every item and its children are
		/// shown, but comments cannot be selected.
		/// </summary>
		private class OpSetItemRoot : ISavedItemsTree<SavedItem> {
			public OpSetItemRoot( Option option ) {
				m_option = option;
			}

			/// <summary>
			/// Get elements enumerator
			/// </summary>
			/// <returns> Returns enumerator </returns>
			public SavedItemEnumerator<SavedItem> GetRootItems() {
				return new OpSetItemEnumerator(m_option);
			}

			/// <summary>
			/// Make path from element
			/// </summary>
			public SavedItemPathInt MakeItemPath( SavedItem item ) {
				// A null item gives an empty path.
				var path = new SavedItemPathInt();
				if (item != null) {
					Interop.LcOpSavedItem.MakePath(item, path);
				}
				return path;
			}

			/// <summary>
			/// Get name from saved item path
			/// </summary>
			public string GetItemName( SavedItemPathInt itemPath ) {
				// Returns an empty string when the path does not resolve to an item.
				SavedItem item = GetElementItem(itemPath);
				if (item != null) {
					return item.DisplayName;
				} else {
					return string.Empty;
				}
			}

			/// <summary>
			/// An always-filter in the SavedItemCombo
			/// </summary>
			public bool DisplayItem( SavedItem item ) {
				return true;
			}

			/// <summary>
			/// An always-filter in the SavedItemCombo
			/// </summary>
			public bool DisplayChildren( SavedItem item ) {
				return true;
			}

			/// <summary>
			/// Filter by saved type - comments can't be selected
			/// </summary>
			public bool CanSelectItem( SavedItem item ) {
				if (Interop.LcOpSavedItem.GetSavedItemType(item) == Interop.LcOpSavedItemType.eComment) {
					return false;
				}

				return true;
			}

			/// <summary>
			/// Get elements item from saved item path
			/// </summary>
			public SavedItem GetElementItem( SavedItemPathInt path ) {
				// A new enumerator looks up the root each time, under its own option lock.
				GroupItem root = new OpSetItemPathControl.OpSetItemEnumerator(m_option).GetRoot();
				if (root == null) {
					return null;
				}
				return Interop.LcOpGroupItem.GetChild(root, path);
			}

			/// <summary>
			/// Another always-null function in the SavedItemCombo
			/// </summary>
			public Icon GetImage( Interop.LcOpSavedItemCommentImage imageEnum ) {
				// No image is supplied for any comment image.
				return null;
			}

			private Option m_option;
		}

		/// <summary>
		/// Enumerates the saved items of the option
		/// </summary>
		public class OpSetItemEnumerator : SavedItemEnumerator<SavedItem> {
			public OpSetItemEnumerator( Option option ) {
				m_option = option;
			}

			/// <summary>
			/// Get the  categorial SavedSetGroup of the Option
			/// </summary>
			public override FolderItem GetRoot() {
				// Takes its own lock and returns null when the option has no parent set or no
				// saved items element.
				using (var lck = new Interop.LcUOptionLock()) {
					var set = m_option.GetParentSet(lck) as Interop.LcOpOptionSet;
					if (set == null) {
						return null;
					}
					var item = OpSetItemPathControl.GetRootFrom(set, m_option.Index);
					if (item == null) {
						return null;
					}
					return item.Get();
				}
			}

			private Option m_option;
		}

		/// <summary>
		/// Get reference to the SavedSetGroup of the option
		/// </summary>
		static private Interop.LcOpSavedItemsElement GetRootFrom( Interop.LcOpOptionSet optset, int index ) {
			var path = new Interop.LcUInt32Vector();
			var items = optset.GetElementItemPathInfo(index, path);
			return items;
		}
	}
}
