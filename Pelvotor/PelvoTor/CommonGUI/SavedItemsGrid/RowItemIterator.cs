using System;
using PelvoTor.Gui.Interface;
namespace PelvoTor.CommonGUI.SavedItemsGrid {
	/// <summary>
	/// Iterator class to ensure that we only put row view items in the viewport for display purposes
	/// </summary>
	public class RowItemIterator<SavedType> where SavedType : PelvoTor.clr.LcOpSavedItem {
		private Entries<SavedType> m_entries;
		private ISavedItemElement<SavedType> m_element;
		private Grid<SavedType> m_grid;

		internal RowItemIterator(Entries<SavedType> entries, ISavedItemElement<SavedType> element, Grid<SavedType> grid) {
			m_entries = entries;
			m_element = element;
			m_grid = grid;
		}

		/// <summary>
		/// Gets the item for the current element
		/// </summary>
		public SavedType Item {
			get {
				// Before the first MoveNext, or after Reset, there is no current row and Item is
				// null.
				if (m_pos == -1)
					return null;

				SavedItemPathInt path = m_entries[m_pos];
				SavedType item = m_element.GetItem(path);
				return item;
			}
		}

		/// <summary>
		/// Gets the height for this row
		/// </summary>
		public int Height {
			// Every row is drawn at the same fixed height.
			get { return 22; }
		}

		/// <summary>
		/// Moves to the next item in the viewport display
		/// </summary>
		public bool MoveNext() {
			// The first MoveNext jumps to the first visible row; later calls step one row at a
			// time.
			if (m_pos == -1)
				m_pos = m_start;
			else
				++m_pos;

			return (m_pos < m_end);
		}

		public void Reset() {
			m_pos = Entries<SavedType>.NO_ITEM;
			m_start = m_grid.FirstVisibleElement;
			// The end is clamped to the entry count so a viewport taller than the remaining rows
			// stops at the last entry. Example: 30 entries, first visible 25, 10 visible rows
			// gives end 30, not 35.
			m_end = Math.Min(m_entries.Count, m_start + (m_grid.NumVisibleRows));
		}

		/// <summary>
		/// MoveNext relies on NO_ITEM being -1 to detect the start; Reset must be called before
		/// iterating so start and end reflect the grid.
		/// </summary>
		private int m_pos = Entries<SavedType>.NO_ITEM;
		private int m_start = Entries<SavedType>.NO_ITEM;
		private int m_end = Entries<SavedType>.NO_ITEM;
		
	}

}
