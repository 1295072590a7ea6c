using System;
using PelvoTor.Gui.ToolkitWrappers;
using PelvoTor.Gui.Interface;
using System.Collections.Generic;
using System.Collections;
namespace PelvoTor.CommonGUI.SavedItemsGrid {

	/// <summary>
	/// Stores a sorted list of the expanded rows in the grid
	/// </summary>
	internal partial class Entries<SavedType>  : System.IDisposable where SavedType : PelvoTor.clr.LcOpSavedItem {
		private IUpdateGrid<SavedType> m_iface;
		/// <summary>
		/// Kept ordered by SavedItemPathInt comparison so that IndexOf can binary-search; inserts
		/// must preserve that order.
		/// </summary>
		private List<SavedItemPathInt> m_entries = new List<SavedItemPathInt>();
		
		public Entries(IUpdateGrid<SavedType> iface) {
			m_iface = iface;
		}

		public const int NO_ITEM = -1;

		# region Common methods

		/// <summary>
		/// Number of entries in the list
		/// </summary>
		public int Count {
			get { return m_entries.Count; }
		}

		/// <summary>
		/// Gets the index of the specified item
		/// </summary>
		public int IndexOf(SavedType item) {
			if (item == null)
				return NO_ITEM;

			SavedItemPathInt path = new SavedItemPathInt();
			item.MakePath(path);
			// A null item maps to NO_ITEM rather than throwing, so callers can pass an absent
			// selection straight through.
			return IndexOf(path);
		}

		/// <summary>
		/// Gets the index in the list of items for the specified path
		/// </summary>
		public int IndexOf(SavedItemPathInt path) {
			int idx = m_entries.BinarySearch(path);
			// BinarySearch returns a negative complement when the path is absent; this is folded
			// to NO_ITEM, so callers never see an insertion point.
			return (idx<0) ? NO_ITEM : idx;
		}

		/// <summary>
		/// Returns the path at the specified index in the list
		/// </summary>
		public SavedItemPathInt this[int index] {
			get { return m_entries[index]; }
		}

		/// <summary>
		/// Gets the item based on the container and the path
		/// </summary>
		public SavedType GetFromElement(SavedItemPathInt path) {
			return m_iface.GetElementInterface().GetItem(path);
		}

		# endregion Common methods

		# region Editing methods

		/// <summary>
		/// Updates the row list based on the interface
		/// </summary>
		public void Update() {
			IEnumerator<SavedType> itr = m_iface.GetRootItems();
			// An empty root enumeration means nothing can be expanded, so every stored row is
			// dropped.
			if (!itr.MoveNext())
				m_entries.Clear();
			else {
				PelvoTor.clr.LcOpGroupItem parent = itr.Current.GetParent();
				int num_remaining = m_entries.Count;
				int used = 0;
				SavedItemPathInt path = new SavedItemPathInt();
				// UpdateI rewrites rows in place from the front and advances used; anything past
				// used afterwards is stale.
				UpdateI(parent, path, ref used, ref num_remaining);

				// Remove any remaining rows that were not used (we don't need a clear path)
				if (used < num_remaining) {
					int remove_count = num_remaining-used;
					// Example: 10 rows before, 6 rewritten, so rows 6 to 9 are removed.
					m_entries.RemoveRange(used, remove_count);
				}
			}
		}

		# endregion // Editing methods

		# region IDisposable members

		#region -- Iplementation --

		public void Dispose() {}

		#endregion
		
		#endregion
	}

}
