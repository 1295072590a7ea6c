/*
 * Data grid column contracts: a header, plus a property name for bound columns.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  public interface IBindingDataGridColumn : IDataGridColumn
  {
    string Property { get; }
  }

  public interface IDataGridColumn
  {
    string Header { get; }
  }

}
