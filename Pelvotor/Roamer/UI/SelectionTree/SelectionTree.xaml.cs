/*
 * A WPF control shows one native selection-tree page at a time and keeps selection in step between
 * its SelectionInfo dependency property and a SelectionTreeManager held by SelectionTreeVM. The
 * view model lists the manager's tree interfaces and exposes those with children or marked
 * internal as pages. The control caches one SelectionTreeHwndHost per page and swaps it into
 * u_selection_tree whenever SelectedPage changes. Two Lockable guards stop selection echoing back
 * and forth: m_from_us is held while the control pushes a selection into a host, and
 * m_from_tree_man is held while it handles the manager's SelectionChanged event.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace Autodesk.Pelvotor.Roamer.UI.SelectionTree
{
  using Autodesk.Pelvotor.Roamer.Interop;
  /// <summary>
  /// Interaction logic for SelectionTree.xaml
  /// </summary>
  public partial class SelectionTree : UserControl, IDisposable
  {
    /// <summary>
    /// Binds two-way by default, so a bound source receives selections that the tree manager
    /// reports, while values set from outside go to the active host through SelectionChanged.
    /// </summary>
    public static DependencyProperty SelectionInfoProperty =
      DependencyProperty.Register(
      "SelectionInfo", typeof(SelectionInfo), typeof(SelectionTree),
      new FrameworkPropertyMetadata(null,
        new PropertyChangedCallback(SelectionChanged))
        { BindsTwoWayByDefault = true });

    /// <summary>
    /// The callback runs only when the value changes from the default of true, so the manager keeps
    /// its own setting until then.
    /// </summary>
    public static DependencyProperty ImplicitSelectAllProperty =
      DependencyProperty.Register(
      "ImplicitSelectAll", typeof(bool), typeof(SelectionTree),
      new FrameworkPropertyMetadata(true, new PropertyChangedCallback(
        ImplicitSelectAllChanged)));

    /// <summary>
    /// Held while a manager selection event is handled, so writing SelectionInfo back does not push
    /// the same selection into the host again.
    /// </summary>
    private Autodesk.Pelvotor.Gui.Utilities.Lockable m_from_tree_man = new Autodesk.Pelvotor.Gui.Utilities.Lockable();
    /// <summary>
    /// Held while the control sets a host's selection, so a manager event raised during that call
    /// is recognised as coming from this control and may switch pages.
    /// </summary>
    private Autodesk.Pelvotor.Gui.Utilities.Lockable m_from_us = new Autodesk.Pelvotor.Gui.Utilities.Lockable();

    private SelectionTreeVM m_vm;

    /// <summary>
    /// One host per tree interface, reused when the user returns to a page; entries are removed
    /// only in Dispose.
    /// </summary>
    private Dictionary<LcRmSelectionTreeInterface, SelectionTreeHwndHost>
      m_pages;

    private bool disposedValue;

    public SelectionTree()
    {
      m_pages =
        new Dictionary<LcRmSelectionTreeInterface, SelectionTreeHwndHost>();

      InitializeComponent();

      m_vm = new SelectionTreeVM();
      u_ctrl.DataContext = m_vm;

      m_vm.PropertyChanged += OnPropertyChanged;

      m_vm.TreeManager.SelectionChanged += TreeManager_SelectionChanged;
      m_vm.TreeManager.TreeInterfacesChanged +=
        TreeManager_TreeInterfacesChanged;

      // Called again in OnInitialized; a second call finds the cached host and only reactivates
      // it.
      SelectedPageChanged();
    }

    protected override void OnInitialized(EventArgs e)
    {
      base.OnInitialized(e);

      SelectedPageChanged();
    }

    private void OnPropertyChanged(object sender,
      System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedPage")
      {
        SelectedPageChanged();
      }
    }

    private void SelectedPageChanged()
    {
      // Null until InitializeComponent has created the named element.
      if (u_selection_tree == null)
      {
        return;
      }

      if (m_vm?.SelectedPage != null)
      {
        SelectionTreeHwndHost host = null;
        if (!m_pages.TryGetValue(m_vm.SelectedPage, out host))
        {
          host = new SelectionTreeHwndHost(m_vm.TreeManager, m_vm.SelectedPage);
          m_pages[m_vm.SelectedPage] = host;
        }
        else
        {
          host.SetActive();
        }

        u_selection_tree.Child = host;
      }
      else
      {
        u_selection_tree.Child = null;
      }
    }

    private void TreeManager_SelectionChanged(object sender, EventArgs e)
    {
      // A nested event raised while this handler is already running is ignored.
      if (m_from_tree_man.IsLocked)
      {
        return;
      }

      using (m_from_tree_man.Lock())
      {
        var new_selection = m_vm.TreeManager.GetSelectionState();

        // Step 1.
        // Find out which tree triggered the selection
        var selecting_page = null as LcRmSelectionTreeInterface;
        // Pages are switched only for selections this control pushed itself; other changes just
        // update SelectionInfo.
        if (m_from_us.IsLocked)
        {
          // The page whose CreatorName equals the root of the first locator owns the selection. If
          // there is no locator root and the current page cannot handle select-all, the first
          // active page is used instead.
          if (new_selection != null &&
            new_selection.Locator != null &&
            new_selection.Locator.Any() &&
            !string.IsNullOrEmpty(new_selection.Locator.First().GetRoot()))
          {
            var loc_root = new_selection.Locator.First().GetRoot();
            selecting_page =
              m_vm.ActivePages.FirstOrDefault(p => p.CreatorName == loc_root);
          }
          else if (m_vm.SelectedPage != null &&
            !m_vm.SelectedPage.CanHandleSelectAll)
          {
            selecting_page = m_vm.ActivePages.FirstOrDefault();
          }

          // Step 2.
          // Deactivate current tree's selection, and activate
          // the new tree's selection
          if (selecting_page != null && m_vm.SelectedPage != selecting_page)
          {
            // Changing SelectedPage reaches SelectedPageChanged through the view model's
            // notification, which swaps the child host; the current SelectionInfo is then applied
            // to whatever host is now shown.
            m_vm.SelectedPage = selecting_page;
            var active_host = u_selection_tree.Child as
            SelectionTreeHwndHost;

            if (active_host != null)
            {
              active_host.SetSelection(SelectionInfo);
            }
          }
        }

        // Step 3.
        // Update the selection in our UI
        if (!object.Equals(this.SelectionInfo, new_selection))
        {
          this.SelectionInfo = new_selection;
        }
      }
    }

    private void TreeManager_TreeInterfacesChanged(object sender, EventArgs e)
    {
      // Queued on the control's dispatcher. A page is picked only when none is selected, so an
      // existing choice is kept.
      Dispatcher.BeginInvoke(new Action(() =>
      {
        if( m_vm != null )
        {
          if (m_vm.SelectedPage == null)
          {
            m_vm.SelectedPage = m_vm.ActivePages.FirstOrDefault();
          }
        }
      }));
    }

    private static void SelectionChanged(DependencyObject d,
      DependencyPropertyChangedEventArgs args)
    {
      SelectionTree sel_tree = d as SelectionTree;
      if (sel_tree == null)
      {
        return;
      }

      SelectionInfo sel_info = args.NewValue as SelectionInfo;

      // Values that came from the manager are already in the tree, so only outside changes go to
      // the host.
      if (!sel_tree.m_from_tree_man.IsLocked)
      {
        SelectionTreeHwndHost host =
          sel_tree.u_selection_tree.Child as SelectionTreeHwndHost;
        if (host != null)
        {
          using (sel_tree.m_from_us.Lock())
          {
            host.SetSelection(sel_info);
          }
        }
      }
    }

    private static void ImplicitSelectAllChanged(
      DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      SelectionTree selection_tree = d as SelectionTree;
      if (selection_tree == null)
      {
        return;
      }

      bool implicit_all = (bool)args.NewValue;

      selection_tree.m_vm.TreeManager.ImplicitSelectAll = implicit_all;
    }

    public SelectionInfo SelectionInfo
    {
      get { return (SelectionInfo)GetValue(SelectionInfoProperty); }
      set { SetValue(SelectionInfoProperty, value); }
    }

    public bool ImplicitSelectAll
    {
      get { return (bool)GetValue(ImplicitSelectAllProperty); }
      set { SetValue(ImplicitSelectAllProperty, value); }
    }

    private void CollapseAll(object sender, RoutedEventArgs e)
    {
      SelectionTreeHwndHost host = u_selection_tree.Child as
        SelectionTreeHwndHost;
      if (host != null)
      {
        host.CollapseAll();
      }
    }

    #region IDisposable Support

    /// <summary>
    /// Setting SelectedPage to null before unsubscribing lets SelectedPageChanged detach the shown
    /// host before every host is disposed. When called from the finalizer, only the flag is set.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        if (disposing)
        {
          // dispose managed state (managed objects).
          if (m_vm != null)
          {
            m_vm.SelectedPage = null;
            m_vm.PropertyChanged -= OnPropertyChanged;
          }

          foreach (var host in m_pages.Values)
          {
            host.Dispose();
          }

          m_pages.Clear();

          if (m_vm != null)
          {
            m_vm.Dispose();
            m_vm = null;
          }
        }

        disposedValue = true;
      }
    }

    ~SelectionTree()
    {
      // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
      Dispose(false);
    }

    // This code added to correctly implement the disposable pattern.
    void IDisposable.Dispose()
    {
      // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion
  }

  public class SelectionTreeVM : Autodesk.Pelvotor.Gui.Common.VM.BaseVM
  {
    private SelectionTreeManager m_tree_man;
    private List<LcRmSelectionTreeInterface> m_tree_interfaces;
    private LcRmSelectionTreeInterface m_selected;

    public SelectionTreeManager TreeManager
    {
      get { return m_tree_man; }
    }

    public IEnumerable<LcRmSelectionTreeInterface> ActivePages
    {
      // Evaluated on every access, so it reflects each interface's current HasChildren and
      // IsInternal.
      get { return
        m_tree_interfaces.Where(i => i.HasChildren || i.IsInternal); }
    }

    public LcRmSelectionTreeInterface SelectedPage
    {
      get { return m_selected; }
      set
      {
        // Reference comparison: assigning the same page raises no notification.
        if (m_selected != value)
        {
          m_selected = value;
          OnPropertyChanged("SelectedPage");
        }
      }
    }

    public SelectionTreeVM()
      : base("SelectionTreeVM")
    {
      m_tree_man = new SelectionTreeManager(Autodesk.Pelvotor.Api.Application.MainDocument);

      // The interface list is read once; TreeInterfacesChanged only re-raises ActivePages, which
      // filters this same list again.
      m_tree_interfaces = m_tree_man.GetTreeInterfaces().ToList();

      SelectedPage = ActivePages.FirstOrDefault();

      m_tree_man.TreeInterfacesChanged += TreeInterfacesChanged;
    }

    private void TreeInterfacesChanged(object sender, EventArgs e)
    {
      OnPropertyChanged("ActivePages");
    }

    /// <summary>
    /// Runs the base cleanup, then disposes the tree manager, which this view model created and
    /// owns.
    /// </summary>
    protected override void DisposeManaged()
    {
      base.DisposeManaged();

      if (m_tree_man != null)
      {
        m_tree_man.Dispose();
        m_tree_man = null;
      }
    }
  }
}
