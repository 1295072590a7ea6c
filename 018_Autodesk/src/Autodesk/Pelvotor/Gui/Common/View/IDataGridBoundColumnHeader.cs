using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// A column header that also names the property its column is bound to.
  /// </summary>
  public interface IDataGridBoundColumnHeader : IDataGridColumnHeader
  {
    string Property { get; }
  }

  public interface IDataGridColumnHeader
  {
    string Header { get; }
  }

}
