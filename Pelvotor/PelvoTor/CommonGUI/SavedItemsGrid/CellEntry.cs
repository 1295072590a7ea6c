/*
 * A lightweight handle to one grid cell, addressed by row and column. It looks the cell up through
 * IGridBase on every access instead of holding it. Enabled and Visible map onto the optional
 * IDisableable and IHideable interfaces and read as true when the cell lacks them or is null.
 * Value passes straight through to IGridElement and is null when there is no cell.
 */
using PelvoTor.Gui.Interface;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{

public sealed class CellEntry
{
    internal CellEntry( IGridBase grid, int row, int column )
    {
        m_grid = grid;
        m_row = row;
        m_column = column;
    }

    public bool Enabled
    {
        get
        {
            IDisableable disabled = GetCell() as IDisableable;
            return disabled==null || !disabled.Disabled;
        }
        set
        {
            IDisableable disabled = GetCell() as IDisableable;
            if( disabled!=null )
                disabled.Disabled = !value;
        }
    }

    public bool Visible
    {
        get
        {
            IHideable visible = GetCell() as IHideable;
            return visible==null || !visible.Hidden;
        }
        set
        {
            IHideable hideable = GetCell() as IHideable;
            if( hideable!=null )
            {
                // Only a cell that can be hidden changes, so the grid is repainted only in that
                // case.
                hideable.Hidden = !value;
                m_grid.Invalidate();
            }
        }
    }

    public object Value
    {
        get
        {
            IGridElement element = GetCell();
            if( element!=null )
                return element.Value;
            return null;
        }
        set
        {
            IGridElement element = GetCell();
            if( element!=null )
                element.Value = value;
        }
    }

    /// <summary>
    /// Returns false for null or non-bool values, so callers need no type check.
    /// </summary>
    public bool GetSafeBoolValue()
    {
        object val = Value;
        return val is bool && ((bool) val);
    }

    IGridElement GetCell()
    {
        return m_grid.GetCellValue( m_row, m_column );
    }
    IGridBase m_grid;
    int m_row;
    int m_column;
} //-- class CellEntry

} //-- namespace PelvoTor.CommonGUI.SavedItemsGrid
