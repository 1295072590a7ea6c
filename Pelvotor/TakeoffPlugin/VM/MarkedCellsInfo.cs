/*
 * Holds a set of marked grid cells together with the kind of marking command that applies to them,
 * creating the cell list only when first read.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
  public class MarkedCellsInfo
  {
    private List<CellInfo> m_marked_cells;
    /// <summary>
    /// Lazily created, so callers can add to MarkedCells directly without a null check, and every
    /// later read returns the same list instance.
    /// </summary>
    public List<CellInfo> MarkedCells {
      get {
        if (m_marked_cells == null)
        {
          m_marked_cells = new List<CellInfo>();
        }
        return m_marked_cells;
      }
    }
    public WorkbookGridPaneBaseVM.MarkedType MarkedCommandType { get; set; }
  };
}
