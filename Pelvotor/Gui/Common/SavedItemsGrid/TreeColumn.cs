/*
 * Builds a DataGridView column whose template cell is a tree cell bound to the grid. Row cells
 * cloned from the template keep that grid.
 */
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
	public class TreeColumn : DataGridViewColumn
	{
		private IGridBase m_grid;

		public TreeColumn(IGridBase grid)
		{
			m_grid = grid;
			SavedItemsGridTreeCell sittcell = new SavedItemsGridTreeCell();
			sittcell.Grid = grid;
			CellTemplate = sittcell;
			ValueType = typeof(string);
		}
	}
}
