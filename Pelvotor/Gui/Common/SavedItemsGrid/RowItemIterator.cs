/*
 * Walks the entries of the rows currently visible in the grid. Reset reads the window from the
 * grid, and MoveNext then steps through it. Example: first visible element 10, 5 visible rows and
 * 12 entries give an end of min(12, 15) = 12, so the positions are 10 and 11.
 */
using System;

using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
	public class RowItemIterator<SavedType> where SavedType : SavedItem
	{
		private Entries<SavedType> m_entries;

		private ISavedItemElement<SavedType> m_element;

		private Grid<SavedType> m_grid;

		private int m_pos = -1;

		private int m_start = -1;

		private int m_end = -1;

		public SavedType Item
		{
			get
			{
				if (m_pos == -1)
				{
					return null;
				}
				SavedItemPathInt entry = m_entries[m_pos];
				return m_element.GetItem(entry);
			}
		}

		public int Height => 22;

		internal RowItemIterator(Entries<SavedType> entries, ISavedItemElement<SavedType> element, Grid<SavedType> grid)
		{
			m_entries = entries;
			m_element = element;
			m_grid = grid;
		}

		/// <summary>
		/// Without a prior Reset, start and end are both -1, so this returns false straight away.
		/// </summary>
		public bool MoveNext()
		{
			if (m_pos == -1)
			{
				m_pos = m_start;
			}
			else
			{
				m_pos++;
			}
			return m_pos < m_end;
		}

		public void Reset()
		{
			// Setting the position back to -1 makes Item return null until MoveNext is called.
			m_pos = -1;
			m_start = m_grid.FirstVisibleElement;
			m_end = Math.Min(m_entries.Count, m_start + m_grid.NumVisibleRows);
		}
	}
}
