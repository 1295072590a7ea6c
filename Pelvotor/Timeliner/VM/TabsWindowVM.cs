/*
 * Builds the tab view models of the Timeliner pane, all sharing one Gantt chart model and one
 * column-set store. The tasks, data sources and configure tabs are added only when a license check
 * passes, and the simulate tab is always added. HasModels follows the main document's model
 * collection through its change event. When the current task is changed from elsewhere, the pane
 * is shown and focused, and the task is highlighted in the simulate or tasks tab. Disposal unhooks
 * both events and then disposes every tab and the shared Gantt model.
 */
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Utilities;
using System;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Timeliner.VM
{
  using LcOpSecurity = PelvoTor.clr.LcOpSecurity;

  public class TabsWindowVM : BaseVM
  {
    private bool m_has_models;

    private ObservableCollection<BaseVM> m_tabs;

    private bool? m_is_full_tl;

    private static string m_timeliner_fulllicense = "lcodptimeliner";

    private TasksTabVM m_tasks_vm;
    private SimulateTabVM m_simulate_vm;

    public TabsWindowVM()
      : base("TabsWindowVM")
    {
      // Create the gantt chart model
      GanttModel = new Gantt.GanttChartModel();
      // Both shared objects must exist before any tab is created, because each tab below is built
      // with them.
      ColumnSetsStorage = new ColumnSets();

      // When this check fails, m_tasks_vm stays null, and the current-task handler tests for that.
      if (IsFullTimeliner)
      {
        m_tasks_vm = new TasksTabVM(GanttModel, ColumnSetsStorage);
        Tabs.Add(m_tasks_vm);

        Tabs.Add(new DataSourcesTabVM());

        Tabs.Add(new ConfigureTabVM());
      }

      m_simulate_vm = new SimulateTabVM(GanttModel, ColumnSetsStorage);
      Tabs.Add(m_simulate_vm);

      // Both subscriptions are removed in DisposeManaged; without that, the document and the
      // static event would keep this object alive.
      Application.MainDocument.Models.CollectionChanged += OnModelsCollectionChanged;

      // Hook this so that any code can request a task be highlighted
      TimelinerCurrentTask.CurrentTaskChanged += OnTimelinerCurrentTaskChanged;

      // Called once directly so HasModels reflects models that were loaded before the
      // subscription.
      OnModelsCollectionChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Dispose all managed objects
    /// </summary>
    protected override void DisposeManaged()
    {
      base.DisposeManaged();

      TimelinerCurrentTask.CurrentTaskChanged -= OnTimelinerCurrentTaskChanged;

      if (Application.MainDocument != null &&
          Application.MainDocument.Models != null)
      {
        Application.MainDocument.Models.CollectionChanged -= OnModelsCollectionChanged;
      }

      // Tabs are disposed before the Gantt model they were constructed with.
      foreach (BaseVM view_model in this.Tabs)
      {
        view_model.Dispose();
      }

      Tabs.Clear();

      GanttModel.Dispose();
      GanttModel = null;
    }

    #region Public API

    public bool HasModels
    {
      get
      {
        return m_has_models;
      }

      set
      {
        // PropertyChanged is raised only on a real change, so repeated collection events with the
        // same outcome notify nothing.
        if (m_has_models != value)
        {
          m_has_models = value;
          OnPropertyChanged(PropertyUtils.GetName(() => HasModels));
        }
      }
    }

    public ObservableCollection<BaseVM> Tabs
    {
      get
      {
        // Lazy creation lets the constructor call Tabs.Add without initialising the field first.
        if (m_tabs == null)
        {
          m_tabs = new ObservableCollection<BaseVM>();
        }
        return m_tabs;
      }
    }

    public bool IsFullTimeliner
    {
      get
      {
        // The license is queried once, on the first read, and the result is cached for the life of
        // this object.
        if (!m_is_full_tl.HasValue)
        {
          m_is_full_tl = LcOpSecurity.Check(m_timeliner_fulllicense);
        }

        return m_is_full_tl.Value;
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Occurs when anything happens to the document models collection
    /// </summary>
    private void OnModelsCollectionChanged(object sender, EventArgs e)
    {
      if (Application.MainDocument != null &&
          Application.MainDocument.Models != null)
      {
        // For example, three models give true; after the last one is removed, the count is 0 and
        // this gives false.
        HasModels = Application.MainDocument.Models.Count > 0;
      }
      else
      {
        HasModels = false;
      }
    }

    //--------------------------------------------------------------------------

    private void OnTimelinerCurrentTaskChanged(object sender, TimelinerCurrentTaskNotifyEventArgs e)
    {
      if (!e.IsFromSelf)
      {
        TimelinerTask active_task = TimelinerCurrentTask.CurrentTask;
        if (active_task != null)
        {
          if (!TimelinerDockPanePlugin.MyPlugin.Visible)
          {
            TimelinerDockPanePlugin.MyPlugin.Visible = true;
          }

          TimelinerDockPanePlugin.MyPlugin.KeyboardFocus();

          // The simulate Gantt highlights the task only when that tab is selected and the helper
          // reports the task as active. Otherwise the tasks tab is selected and highlights it.
          // Without a tasks tab nothing is highlighted, though the pane is still shown and
          // focused.
          if (m_simulate_vm.IsSelected && LcTlSimulationHelper.Instance.IsActiveTask(active_task))
          {
            // Simulate tab active and this is its playing task
            m_simulate_vm.Gantt.HighlightTask(active_task);
          }
          else
          {
            if (m_tasks_vm != null)
            {
              m_tasks_vm.IsSelected = true;
              m_tasks_vm.Gantt.HighlightTask(active_task);
            }
          }
        }
      }
    }
    #endregion

    #region Internal API

    internal Gantt.GanttChartModel GanttModel { get; private set; }
    internal ColumnSets ColumnSetsStorage { get; private set; }

    #endregion
  }
}
