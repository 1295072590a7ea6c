using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Pelvotor.Timeliner.VM;

namespace Autodesk.Pelvotor.Timeliner.View
{
  public partial class LinksTab : UserControl
  {
    public LinksTab()
    {
      InitializeComponent();
      // Both menus get the tab's name scope so lookups by name from inside them succeed.
      NameScope.SetNameScope( m_context_menu, NameScope.GetNameScope( this ) );
      NameScope.SetNameScope( m_menu_refresh, NameScope.GetNameScope( this ) );
    }

    // Add offers the data source providers; the one picked makes the new data source.
    private void Add_Click(object sender, RoutedEventArgs e)
    {
      var vm = (DataSourcesTabVM)DataContext;
      var menu = new ContextMenu { PlacementTarget = (UIElement)sender };
      foreach (var provider in vm.Providers)
      {
        menu.Items.Add(new MenuItem { Header = provider.Name, Command = vm.AddDataSource, CommandParameter = provider.Id });
      }
      menu.IsOpen = true;
    }

    private void DataGrid_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      DependencyObject new_focus = e.NewFocus as DependencyObject;
      // Focus moving to another tab item commits the pending row; moving within this tab leaves
      // the edit open.
      if (new_focus is TabItem && new_focus != m_data_sources_tab)
      {
        // We try to commit the edited row in the table.
        ((DataGrid)sender).CommitEdit(DataGridEditingUnit.Row, true);
      }
    }
  }
}
