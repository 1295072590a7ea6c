using System;
using System.Linq;
using System.Windows;
using Autodesk.Pelvotor.Gui.Common.VM;
using Microsoft.Practices.Prism.Events;

/// <summary>
/// This file hosts the CurrentTestVM type implementation.
/// </summary>
namespace Autodesk.Pelvotor.Clash {
  /// <summary>
  /// Event published when the current clash test changes.
  /// </summary>
  public class CurrentTestChanged : CompositePresentationEvent<ClashTestVM> { }

  /// <summary>
  /// This type defines the current test's view model
  /// </summary>
  public class CurrentTestVM : ClashBaseVM {
    /// <summary>
    /// Constructs the view model instance.
    /// </summary>
    /// <param name="service">
    /// The clash test service interface.
    /// </param>
    /// <param name="uiService">
    /// The UI service interface.
    /// </param>
    /// <param name="event_aggregator">
    /// The event aggregator to use to send/receive global events.
    /// </param>
    public CurrentTestVM(IClashService service, IUIService uiService, IEventAggregator event_aggregator)
      : base(service, uiService, "CurrentTestVM") {
      // Sets the initial state from the service's current data, because the events below only
      // report later changes.
      SetVisibility();
      ModelLoadedChanged(Service.HasModel);
      event_aggregator.GetEvent<CurrentTestChanged>().Subscribe(
        x => SetVisibility()
        );
      event_aggregator.GetEvent<TestsListChanged>().Subscribe(
        x => SetVisibility()
        );
      event_aggregator.GetEvent<ModelLoadedChanged>().Subscribe(this.ModelLoadedChanged);
      event_aggregator.GetEvent<TestEdited>().Subscribe(
        x => SetVisibility()
        );
    }

    /// <summary>
    /// The banner text depends only on whether a model is loaded; TestName is raised again so the
    /// bound name refreshes with it.
    /// </summary>
    private void ModelLoadedChanged(bool hasModel) {
      if(hasModel) {
        this.BannerText = ClashDockPane.GetLocalisedString("tests_banner_no_tests_defined");
        this.HasModelVisibility = Visibility.Visible;
      } else {
        this.HasModelVisibility = Visibility.Collapsed;
        this.BannerText = ClashDockPane.GetLocalisedString("tests_banner_no_model_loaded");
      }
      OnPropertyChanged(()=>BannerText);
      OnPropertyChanged(()=>HasModelVisibility);
      OnPropertyChanged(()=>TestName);

    }

    /// <summary>
    /// Raises change notifications by hand, because these properties have no setters that do so and
    /// Test and TestName are read from the UI service.
    /// </summary>
    private void SetVisibility() {
      if(Service.Tests.Any()) {
        this.TestsVisibility = Visibility.Visible;
        this.NoTestsVisibility = Visibility.Collapsed;
      } else {
        this.TestsVisibility = Visibility.Collapsed;
        this.NoTestsVisibility = Visibility.Visible;
      }
      OnPropertyChanged(() => TestsVisibility);
      OnPropertyChanged(() => NoTestsVisibility);
      OnPropertyChanged(() => Test);
      OnPropertyChanged(() => TestName);
      OnPropertyChanged(() => CurrentTestVisibility);
    }

    /// <summary>
    /// This property holds the test this is associated with.
    /// </summary>
    public ClashTestVM Test { get {return (this.UIService.CurrentTest); } }

    /// <summary>
    /// The visibility of the current test part of the view
    /// </summary>
    public Visibility CurrentTestVisibility { get { if(this.UIService.CurrentTest != null) { return Visibility.Visible; } return Visibility.Hidden; } }

    /// <summary>
    /// This property holds the name of the test this is associated with.
    /// </summary>
    public string TestName {
      // Returns localised placeholder text when no test is current, so the banner is never empty.
      get {
        if(Test != null) {
          return Test.TestName;
        } else {
          return ClashDockPane.GetLocalisedString("tests_banner_no_current_test");
        }
      }
    }

    /// <summary>
    /// Gets the visibility of the tests list.
    /// </summary>
    public Visibility TestsVisibility { get; private set; }

    /// <summary>
    /// Gets the visibility of the no-tests banner.
    /// </summary>
    public Visibility NoTestsVisibility { get; private set; }

    /// <summary>
    /// Gets the visiblity of the 'no tests defined but model loaded' banner.
    /// </summary>
    public Visibility HasModelVisibility { get; private set; }

    /// <summary>
    /// Gets the banner text to display in the banner area.
    /// </summary>
    public string BannerText { get; private set; }
  }
}
