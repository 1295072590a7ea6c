/*
 * Exposes grid cells and rows through small handles that store only a grid, a row and a column.
 * Every property read or write asks the grid for the cell again, so a handle always acts on
 * whatever element sits at that position at that moment. A cell without the needed capability
 * reads as enabled, visible or null, and writes to it are ignored.
 */
using System;

using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
	public sealed class CellEntry
	{
		private IGridBase m_grid;

		private int m_row;

		private int m_column;

		internal CellEntry(IGridBase grid, int row, int column)
		{
			m_grid = grid;
			m_row = row;
			m_column = column;
		}

		public bool Enabled
		{
			// Cells that do not implement IDisableable always report enabled.
			get
			{
				IDisableable disableable = GetCell() as IDisableable;
				if (disableable != null)
				{
					return !disableable.Disabled;
				}
				return true;
			}
			set
			{
				IDisableable disableable = GetCell() as IDisableable;
				if (disableable != null)
				{
					disableable.Disabled = !value;
				}
			}
		}

		public bool Visible
		{
			get
			{
				IHideable hideable = GetCell() as IHideable;
				if (hideable != null)
				{
					return !hideable.Hidden;
				}
				return true;
			}
			// The grid is invalidated only when the cell really is hideable, so the change in
			// visibility gets repainted.
			set
			{
				IHideable hideable = GetCell() as IHideable;
				if (hideable != null)
				{
					hideable.Hidden = !value;
					m_grid.Invalidate();
				}
			}
		}

		public object Value
		{
			get
			{
				IGridElement cell = GetCell();
				if (cell != null)
				{
					return cell.Value;
				}
				return null;
			}
			set
			{
				IGridElement cell = GetCell();
				if (cell != null)
				{
					cell.Value = value;
				}
			}
		}

		/// <summary>
		/// Returns false both for a missing cell and for a non-bool value, so callers cannot tell
		/// those cases from a real false.
		/// </summary>
		public bool GetSafeBoolValue()
		{
			object value = Value;
			if (value is bool)
			{
				return (bool)value;
			}
			return false;
		}

		private IGridElement GetCell()
		{
			return m_grid.GetCellValue(m_row, m_column);
		}
	}
	public sealed class RowEntry : IDisposable
	{
		private IGridBase m_grid;

		private int m_row;

		internal RowEntry(IGridBase grid, int row)
		{
			m_grid = grid;
			m_row = row;
		}

		/// <summary>
		/// Each indexer access builds a new CellEntry, and nothing is cached between accesses.
		/// </summary>
		public CellEntry this[int column] => new CellEntry(m_grid, m_row, column);

		public void Dispose()
		{
		}
	}
}
