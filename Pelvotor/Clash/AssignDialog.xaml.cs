/*
 * OK/Cancel dialog that asks the main window to lock the clash pane's auto-hide window once
 * loaded, and releases that lock when closed.
 */
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using System;


namespace Autodesk.Pelvotor.Clash
{
  public partial class AssignDialog : OKCancelDialog
  {
    private bool m_window_locked;
    public AssignDialog()
    {
      Loaded += AssignDialog_Loaded;
      InitializeComponent();
    }

    private void AssignDialog_Loaded(object sender, EventArgs e)
    {
      m_window_locked = NWForm.ApplicationMainWnd.LockAutoHideWindow(ClashDockPane.PluginId);
    }

    protected override void OnClosed(EventArgs e)
    {
      // Unlocks only if the lock call returned true, so a refused lock is never undone.
      if (m_window_locked)
      {
        NWForm.ApplicationMainWnd.UnlockAutoHideWindow(ClashDockPane.PluginId);
      }
      base.OnClosed(e);
    }
  }
}
