/*
 * Wraps one WinForms DataGridView in a composite control, docked to fill it, and exposes that grid
 * through GridView so callers can configure and populate it.
 */
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
  internal class ArrayGridView : LogComposite
  {
    public ArrayGridView()
    {
      m_data_grid.Name = "m_data_grid";
      AddControl(m_data_grid);
      Layout.AddControl(m_data_grid).LayoutProperties.Dock = DockPosition.Fill;
    }

    public DataGridView GridView => m_data_grid;

    private DataGridView m_data_grid = new DataGridView();
  }
}
