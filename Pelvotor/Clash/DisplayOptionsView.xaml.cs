/*
 * Code-behind for the display options view: resolves a DisplayOptionsVM as data context, turns off
 * inherited tooltips on its controls once, and forwards View button presses to the view model.
 * Pressing sends true and releasing sends false to ViewIsPressedCommand, so the view model can
 * tell how long the button is held.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Unity;
using Autodesk.Pelvotor.Api;

/// <summary>
/// Defines the view type for the 'Clash.Display Options Dialog'
/// </summary>
namespace Autodesk.Pelvotor.Clash {
  /// <summary>
  /// Interaction logic for DisplayOptionsView.xaml
  /// </summary>
  public partial class DisplayOptionsView : UserControl {
    public DisplayOptionsView(IUnityContainer container) {
      this.InitializeComponent();
      this.DataContext = container.Resolve<DisplayOptionsVM>();
    }

    /// <summary>
    /// LayoutUpdated can fire many times; the flag set after the loop makes the tooltip pass run
    /// only on the first call. The list ends with the control itself, so its own tooltip is
    /// disabled too.
    /// </summary>
    private void UserControl_LayoutUpdated(object sender, EventArgs e) {
      if(m_inherited_tooltips_cancelled) {
        return;
      }
      FrameworkElement[] list = new FrameworkElement[]{
        this.ViewButton,
        this.ViewContextModeCombo,
        this.ShowSimulationCheckbox,
        this.FocusOnClashButton,
        this.AnimateTransitionsCheckbox,
        this.AutoRevealCheckbox,
        this.LockPivotCheckbox,
        this.TransparentDimmingCheckbox,
        this.HighlightAllClashes,
        this.HighlightingTypeCombo,
        this.IsolationGroupBox,
        this.SimulationGroupBox,
        this.ViewpointGroupBox,
        this.HighlightingGroupBox,
        this,
        };
      foreach(var item in list) {
        ClashTestUtility.DisableToolTip(item);
      }
      m_inherited_tooltips_cancelled = true;
    }
    private bool m_inherited_tooltips_cancelled = false;

    // The current clash is viewed while the View button is held down.
    private void ViewButton_Pressed(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      ((DisplayOptionsVM)DataContext).ViewIsPressedCommand.Execute(true);
    }

    private void ViewButton_Released(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      ((DisplayOptionsVM)DataContext).ViewIsPressedCommand.Execute(false);
    }
  }
}
