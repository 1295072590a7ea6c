/*
 * A handle to one grid row. Indexing it by column returns a new CellEntry bound to the same grid
 * and row.
 */
using System;
using PelvoTor.Gui.Interface;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
public sealed class RowEntry : IDisposable
{
    internal RowEntry(IGridBase grid, int row)
    {
        m_grid = grid;
        m_row = row;
    }
    public CellEntry this[int column]
    {
        get { return new CellEntry(m_grid, m_row, column); }
    }
    IGridBase m_grid;
    int m_row;


    public void Dispose()
    {
    }
} //-- class RowEntry

}
