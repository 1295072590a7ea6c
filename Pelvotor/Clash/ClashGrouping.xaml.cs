/*
 * Window for grouping clash tests, bound to a GroupingOptionsVM that is activated when the window
 * is built and deactivated when it closes. It watches the first test in the list so it can report
 * whether tests are currently selected. Once the list selection changes, it uses the first
 * highlighted item's state instead. The toggle command flips the Selected flag of the highlighted
 * tests, or of every test when none are highlighted, while view model updates are blocked, and
 * then rebuilds the preview once. On first layout it keeps the content-driven size as the minimum
 * and switches to manual, star-sized resizing.
 */
using Microsoft.Win32;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// Interaction logic for ClashGrouping.xaml
  /// </summary>
  public partial class ClashGrouping : Window, INotifyPropertyChanged
  {
    public static ICommand ToggleSelected { get { return m_toggleSelectedCmd; } }
    static ICommand m_toggleSelectedCmd = new RoutedCommand();
    GroupingOptionsVM m_opts;


    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Null means there is no override from the list selection; SelectedTestsChanged sets it from
    /// the first highlighted item.
    /// </summary>
    bool? m_currentSelectedEnabled;
    public bool CurrentSelectedEnabled
    {
      get
      {
        if (m_currentSelectedEnabled.HasValue)
        {
          return m_currentSelectedEnabled.Value;
        }
        // Without an override, falls back to the first test's Selected flag, or false when there
        // are no tests.
        var t = m_opts.Tests.FirstOrDefault();
        return t != null && t.Selected;
      }
    }

    /// <summary>
    /// The single test whose SelectedChanged event is currently subscribed.
    /// </summary>
    ClashTestHolder m_listening_test;

    internal ClashGrouping(GroupingOptionsVM opts)
    {
      m_opts = opts;
      m_opts.Activate();
      m_opts.ClashTestSelected += ClashTestSelected;
      DataContext = m_opts;

      m_opts.Tests.CollectionChanged += Tests_CollectionChanged;
      if (m_opts.Tests.Count > 0)
      {
        // Replays an Add for tests already present, because the handler only hears later changes;
        // this way the first test is watched from the start.
        Tests_CollectionChanged(null, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, m_opts.Tests.First()));
      }
      Loaded += Win_Loaded;
      LayoutUpdated += Initial_Sizing;
      InitializeComponent();
    }

    protected override void OnClosed(EventArgs e)
    {
      if (m_opts != null)
      {
        m_opts.Deactivate();
      }
      base.OnClosed(e);
    }

    private void Tests_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // On Reset the watched test is dropped; on Add the collection's first test is watched only
      // if none is already, and every other action is ignored.
      if (e.Action == NotifyCollectionChangedAction.Reset)
      {
        if (m_listening_test != null)
        {
          m_listening_test.SelectedChanged -= First_test_SelectedChanged;
          m_listening_test = null;
          PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurrentSelectedEnabled"));
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Add)
      {
        if (m_listening_test == null)
        {
          var t = m_opts.Tests.First();
          t.SelectedChanged += First_test_SelectedChanged;
          m_listening_test = t;
          PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurrentSelectedEnabled"));
        }
      }
    }

    private void First_test_SelectedChanged(object sender, EventArgs e)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurrentSelectedEnabled"));
    }

    private void Win_Loaded(object sender, RoutedEventArgs e)
    {
      ((IEditableCollectionView)u_options_tab.Items).NewItemPlaceholderPosition = NewItemPlaceholderPosition.AtEnd;
    }

    private void Initial_Sizing(object sender, EventArgs e)
    {
      // LayoutUpdated can fire before anything has been measured, so it waits for a real height
      // and then unsubscribes, which makes this run once.
      if (ActualHeight == 0)
      {
        return;
      }
      LayoutUpdated -= Initial_Sizing;
      MinHeight = ActualHeight;
      MinWidth = ActualWidth;
      MaxHeight = double.PositiveInfinity;
      MaxWidth = double.PositiveInfinity;
      SizeToContent = SizeToContent.Manual;
      u_top_row.MinHeight = u_top_row.ActualHeight;
      u_top_row.Height = new GridLength(1, GridUnitType.Star);
      u_list_column.Width = new GridLength(1, GridUnitType.Star);
      u_tab_column.MinWidth = u_tab_column.ActualWidth;
    }

    private void ClashTestSelected(object sender, ClashTestHolder args)
    {
      u_testList.ScrollIntoView(args);
    }

    private void Group_Click(object sender, RoutedEventArgs e)
    {
      m_opts.ApplyGrouping();
    }

    private void RemoveOption(object sender, RoutedEventArgs e)
    {
      var fe = sender as FrameworkElement;
      if (fe == null) return;
      var gov = fe.DataContext as GroupingOptionVM;
      if (gov == null) return;
      m_opts.RemoveOption(gov);
    }

    private void AddOptionItem(object sender, RoutedEventArgs e)
    {
      m_opts.AddOption();
      u_options_tab.SelectedItem = m_opts.OptionsList.LastOrDefault();
    }

    private void OptionSelected(object sender, SelectionChangedEventArgs e)
    {
      var tabs = sender as TabControl;
      if (tabs == null) return;
      var gov = tabs.SelectedItem as GroupingOptionVM;
      if (gov == null)
      {
        // Picking the new-item placeholder tab, placed last in Win_Loaded, jumps back to the last
        // real option: with three options the count is 4, so index 2 is chosen.
        tabs.SelectedIndex = tabs.Items.Count - 2;
      }
    }

    private void ToggleSelected_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // The target state is the opposite of the current one, so if the first highlighted test is
      // selected, all highlighted tests are unselected.
      var select = !CurrentSelectedEnabled;
      using (m_opts.BlockUpdate()) // we do not want to react on SelectedChanged events when these change, only opening of the window has to update the preview
      {
        if (u_testList.SelectedItems.Count > 0)
        {
          foreach (var i in u_testList.SelectedItems.Cast<ClashTestHolder>())
          {
            i.Selected = select;
          }
        }
        else
        {
          foreach (var t in m_opts.Tests)
          {
            t.Selected = select;
          }
        }
      }
      // Recomputes the override and notifies, then a single preview build replaces the per-change
      // updates blocked above.
      SelectedTestsChanged(this, null);
      m_opts.BuildPreview();
    }

    private void SelectAll(object sender, RoutedEventArgs e)
    {
      // Toggles only when the state differs, so this never deselects; UnselectAll mirrors it.
      if (!CurrentSelectedEnabled)
      {
        ToggleSelected_Executed(sender, null);
      }
    }

    private void UnselectAll(object sender, RoutedEventArgs e)
    {
      if (CurrentSelectedEnabled)
      {
        ToggleSelected_Executed(sender, null);
      }
    }

    private void SelectedTestsChanged(object sender, SelectionChangedEventArgs e)
    {
      m_currentSelectedEnabled = new bool?();
      if (u_testList.SelectedItems.Count > 0)
      {
        var item = (u_testList.SelectedItems[0] as ClashTestHolder);
        if (item != null)
        {
          m_currentSelectedEnabled = item.Selected;
        }
      }
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurrentSelectedEnabled"));
    }
  }
}
