using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Autodesk.Pelvotor.Gui.Roamer;

/// <summary>
/// This file hosts the implementation of the ClashWindowVM type.
/// This type implements the view model for the main window of the clash tools.
/// </summary>
namespace Autodesk.Pelvotor.Clash {
  /// <summary>
  /// This type implements the view model for the main window of the clash tools.
  /// </summary>
  public class ClashWindowVM : BaseVM {
    /// <summary>
    /// Constructs the view model instance.
    /// </summary>
    /// <param name="event_aggregator">
    /// The event aggregator to use to send and listen for global events.
    /// </param>
    /// <param name="regionManager">
    /// The Prism library's region manager instance.
    /// </param>
    /// <param name="service">
    /// The clash data service to use.
    /// </param>
    public ClashWindowVM(IEventAggregator event_aggregator, IRegionManager regionManager, IClashService service)
      : base("ClashWindowVM") {
      m_event_aggregator = event_aggregator;
      m_region_manager = regionManager;
      m_event_aggregator.GetEvent<TestsListChanged>().Subscribe(
        x => this.TestsListChanged()
        );
      m_event_aggregator.GetEvent<TestEdited>().Subscribe(
        x => this.TestsListChanged()
        );
      m_event_aggregator.GetEvent<AddTestFired>().Subscribe(TestAdded);
      m_event_aggregator.GetEvent<ActivateTab>().Subscribe(SetActiveTab);
      m_event_aggregator.GetEvent<ModelLoadedChanged>().Subscribe(this.ModelLoadedChanged);
      m_event_aggregator.GetEvent<CurrentTestChanged>().Subscribe(
        x => OnPropertyChanged(()=>this.HasTests)
        );
      m_event_aggregator.GetEvent<GlobalPropsChanged>().Subscribe(
        x => GlobalOptionsChanged()
        );
      this.Service = service;

      regionManager.Regions.CollectionChanged += Regions_CollectionChanged;

      this.AddTestCommand = new DelegateCommand(AddTest);
      // Runs after Service is set, because the first call loads the saved preferences and reads
      // HasModel from the service.
      this.UpdateTestsExpander();
    }

    private void AddTest() {
      Service.AddTest();
    }

    /// <summary>
    /// Gets the command to use to import clash tests.
    /// </summary>
    public ICommand ImportClashTestsCommand {
      get {
        return ClashTestUtility.ImportTestsCommand(Service, m_event_aggregator);
      }
    }

    /// <summary>
    /// Opening a newly added test forces the tests area open.
    /// </summary>
    private void TestAdded(bool isNew) {
      if(!IsExpanded) {
        IsExpanded = true;
      }
      this.OnPropertyChanged(() => this.HasTests);
    }

    private void TestsListChanged() {
      OnPropertyChanged(() => this.HasTests);
      OnPropertyChanged(() => this.DoesNotHaveModelAndTestsVisibility);
      // With no model or no tests, the tests area is always collapsed.
      if(!HasModel || !Service.TestsData.Tests.Any()) {
        IsExpanded = false;
      }
      ClashTestUtility.ImportTestsCommand(Service, m_event_aggregator).RaiseCanExecuteChanged();
      ClashTestUtility.ExportTestsCommand(Service, m_event_aggregator).RaiseCanExecuteChanged();
    }

    private void Regions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
      // The details region may be registered after this view model is built, so it is picked up
      // the first time it appears and opened on the select tab.
      if(null == m_details_region && m_region_manager.Regions.ContainsRegionWithName("TestDetailsRegion")) {
        m_details_region = m_region_manager.Regions["TestDetailsRegion"];
        SetActiveTab(typeof(SelectTab));
      }
    }

    /// <summary>
    /// Gets the like to use for adding a new clash test.
    /// </summary>
    public ICommand AddTestCommand { get; private set; }

    /// <summary>
    /// Gets the view model instance for the tests tab.
    /// </summary>
    public TestsVM TestsTabVM { get; private set; }

    #region IDisposable implementation

    /// <summary>
    /// Dispose method called in response to an Dispose() call.
    /// This isn't intended for public consumption.
    /// </summary>
    protected override void DisposeManaged() {
      // Writes the expanded state and height to the options before disposal.
      SaveUserPreferences();
      base.DisposeManaged();
    }
    #endregion

    /// <summary>
    /// Gets a boolean value indicating whether a model has been loaded.
    /// </summary>
    public bool HasModel {
      get {
        return Service.HasModel;
      }
    }

    /// <summary>
    /// Gets a boolean value indicating whether there are tests defined.
    /// </summary>
    public bool HasTests {
      get {
        return HasModel && Service.TestsData.Tests.Any();
      }
    }

    /// <summary>
    /// Gets the visibility of the model-loaded-but-no-tests banner.
    /// </summary>
    public Visibility DoesNotHaveModelAndTestsVisibility {
      get {
        if(!HasModel || Service.Tests.Any()) {
          return Visibility.Collapsed;
        }
        return Visibility.Visible;
      }
    }

    private void ModelLoadedChanged(bool notUsed) {
      this.UpdateTestsExpander();
      OnPropertyChanged(() => HasModel);
      OnPropertyChanged(() => HasTests);
      OnPropertyChanged(() => DoesNotHaveModelAndTestsVisibility);
    }

    /// <summary>
    /// Tracks model load transitions: the first call loads preferences, unloading a model keeps the
    /// current height and collapses, and loading a model restores the saved state only when tests
    /// exist.
    /// </summary>
    private void UpdateTestsExpander() {
      if(!m_oldHasModel.HasValue) {
        this.LoadUserPreferences();
        m_oldHasModel = HasModel;
        if(HasModel) {
          IsExpanded = HasTests ? m_savedExpanded : false;
        }
        ExpanderHeight = m_savedExpanderHeight;
        return;
      }
      // Keeps the height in use before unloading, so the next load restores it.
      if(!this.HasModel && m_oldHasModel == true) {
        m_savedExpanderHeight = ExpanderHeight;
        IsExpanded = false;
        m_oldHasModel = false;
        return;
      }
      if(!this.HasModel && m_oldHasModel == false) {
        IsExpanded = false;
        return;
      }

      if(HasModel && m_oldHasModel == false) {
        if(Service.TestsData.Tests.Any()) {
          IsExpanded = m_savedExpanded;
        } else {
          IsExpanded = false;
        }
        ExpanderHeight = m_savedExpanderHeight;
        m_oldHasModel = true;
      }
    }
    /// <summary>
    /// Gets or sets a boolean value indicating whether the tests tab is expanded.
    /// </summary>
    public bool IsExpanded {
      get {
        return m_is_expanded;
      }
      set {
        // The saved state changes only while a model with tests is shown, so forced collapses for
        // an empty or unloaded model are not saved as the user's choice.
        m_is_expanded = value;
        OnPropertyChanged(() => IsExpanded);
        if(HasModel && HasTests) {
          m_savedExpanded = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the height of the tests tab expander's tests portion.
    /// </summary>
    public double ExpanderHeight {
      // NaN marks an unset height; the first read fills it from the stored grid options.
      get {
        if(!double.IsNaN(m_expanderHeight)) {
          return m_expanderHeight;
        }
        return m_expanderHeight = TestGridOptions.GetHeight();
      }
      set {
        m_expanderHeight = value;
      }
    }

    #region Private members

    /// <summary>
    /// This event handler is invoked in response to the arrival of an event
    /// requesting activation of a specific tab.
    /// </summary>
    /// <param name="type">
    /// The type of the tab to activate.
    /// </param>
    private void SetActiveTab(Type type) {
      // SingleOrDefault throws when more than one view has the requested type, and a null tab is
      // passed to Activate when none matches.
      var hit_list = from x in m_details_region.Views where x.GetType() == type select x;
      var tab = hit_list.SingleOrDefault();
      m_details_region.Activate(tab);
    }

    /// <summary>
    /// Reloads only the saved values; the current expanded state and height stay as they are until
    /// the next model change.
    /// </summary>
    private void GlobalOptionsChanged() {
      this.LoadUserPreferences();
    }

    private void LoadUserPreferences() {
      m_savedExpanded = TestGridOptions.GetExpanded();
      m_savedExpanderHeight = TestGridOptions.GetHeight();
    }

    private void SaveUserPreferences() {
      if(HasModel) {
        m_savedExpanderHeight = ExpanderHeight;
      }
      TestGridOptions.SetExpanded(m_savedExpanded);
      TestGridOptions.SetHeight(m_savedExpanderHeight);
    }

    /// <summary>
    /// Gets or sets the data service instance.
    /// </summary>
    private IClashService Service { get; set; }

    private IEventAggregator m_event_aggregator = null;
    private IRegionManager m_region_manager = null;
    private IRegion m_details_region = null;
    private bool m_is_expanded = false;
    private bool? m_oldHasModel = null;
    private bool m_savedExpanded;
    private double m_savedExpanderHeight;
    private double m_expanderHeight = double.NaN;
    #endregion
  }
}
