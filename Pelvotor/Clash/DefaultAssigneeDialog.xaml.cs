using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;


/// <summary>
/// Defines a type implementing the dialog used to select the default assignee.
/// </summary>
namespace Autodesk.Pelvotor.Clash {
  /// <summary>
  /// Dialog box that allows users to select the default assignee.
  /// </summary>
  public partial class DefaultAssigneeDialog : OKCancelDialog {
    /// <summary>
    /// The Loaded handler is attached before InitializeComponent.
    /// </summary>
    public DefaultAssigneeDialog()
      : base() {
      this.Loaded += new RoutedEventHandler(AssignDialog_Loaded);
      this.InitializeComponent();
    }

    /// <summary>
    /// Keeps the auto-hide dock pane from closing while the dialog is open.
    /// </summary>
    void AssignDialog_Loaded(object sender, EventArgs e) {
      m_window_locked = NWForm.ApplicationMainWnd.LockAutoHideWindow(ClashDockPane.PluginId);
    }

    /// <summary>
    /// Unlocks only when the lock call succeeded, so a failed lock is never matched by an unlock.
    /// </summary>
    protected override void OnClosed(EventArgs e) {
      if(m_window_locked) {
        NWForm.ApplicationMainWnd.UnlockAutoHideWindow(ClashDockPane.PluginId);
      }
      base.OnClosed(e);
    }

    private bool m_window_locked = false;
  }
}
