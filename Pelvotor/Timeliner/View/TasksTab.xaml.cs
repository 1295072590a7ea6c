using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Timeliner.VM;

namespace Autodesk.Pelvotor.Timeliner.View
{
  public partial class TasksTab : UserControl
  {
    public TasksTab()
    {
      InitializeComponent();
      // Context menus sit outside the visual tree, so the menu gets this control's name scope to
      // resolve named elements.
      NameScope.SetNameScope( m_column_sets_menu, NameScope.GetNameScope( this ) );
    }

    // The column sets button shows its menu of column sets; the one checked is shown.
    private void ColumnSets_Click(object sender, RoutedEventArgs e)
    {
      m_column_sets_menu.PlacementTarget = (UIElement)sender;
      m_column_sets_menu.IsOpen = true;
    }
  }
}
