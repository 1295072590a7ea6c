using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Timeliner.VM;

namespace Autodesk.Pelvotor.Timeliner.View
{
  /// <summary>
  /// The TimeLiner pane's view (its .xaml is not in the files; this is its plainest form): one tab per tab
  /// view model, each with its view (tasks, data sources, configure) and, for the tasks and simulate tabs,
  /// the WinForms Gantt chart below it.
  /// </summary>
  public class TabsWindow : UserControl
  {
    public TabsWindow(TabsWindowVM vm)
    {
      DataContext = vm;
      var tabs = new TabControl();
      foreach (BaseVM tab_vm in vm.Tabs)
      {
        var tab = (BaseTabVM)tab_vm;
        var panel = new DockPanel();
        var view = CreateView(tab);
        if (view != null)
        {
          DockPanel.SetDock(view, Dock.Top);
          panel.Children.Add(view);
        }
        var gantt = tab is TasksTabVM ? ((TasksTabVM)tab).Gantt : tab is SimulateTabVM ? ((SimulateTabVM)tab).Gantt : null;
        if (gantt != null)
        {
          panel.Children.Add(new WindowsFormsHost { Child = gantt.Chart });
        }
        tabs.Items.Add(new TabItem { Header = tab.Header, Content = panel, DataContext = tab });
      }
      Content = tabs;
    }

    private static System.Windows.FrameworkElement CreateView(BaseTabVM tab)
    {
      if (tab is TasksTabVM)
      {
        return new TasksTab { DataContext = tab };
      }
      if (tab is DataSourcesTabVM)
      {
        return new LinksTab { DataContext = tab };
      }
      if (tab is ConfigureTabVM)
      {
        return new ConfigureTab { DataContext = tab };
      }
      return null;
    }
  }
}
