/*
 * Exposes two static events about the main document's global settings, each backed by its own
 * EventStateWatcher. Both watch the same global-setting state part and differ only in the final
 * boolean passed to Add: true for GlobalOptionsChanging, false for GlobalOptionsChanged.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Gui.InteropHelper
{
  public static class MainDocumentInteropExtensions
  {
    #region global options changing event
    /// <summary>
    /// Shared by all subscribers. Add and Remove take it by ref so they may assign it.
    /// </summary>
    static private EventStateWatcher m_global_options_changing_watcher;
    public static event EventHandler<EventArgs> GlobalOptionsChanging
    {
      add
      {
        // Application.MainDocument is read at the moment a handler subscribes.
        EventStateWatcher.Add(ref m_global_options_changing_watcher, value, Application.MainDocument, LcOpStatePart.LCOP_PART_GLOBALSETTING_CHANGING, true);
      }
      remove
      {
        EventStateWatcher.Remove(ref m_global_options_changing_watcher, value);
      }
    }
    #endregion

    #region global options changed event
    static private EventStateWatcher m_global_options_changed_watcher;
    public static event EventHandler<EventArgs> GlobalOptionsChanged
    {
      add
      {
        EventStateWatcher.Add(ref m_global_options_changed_watcher, value, Application.MainDocument, LcOpStatePart.LCOP_PART_GLOBALSETTING_CHANGING, false);
      }
      remove
      {
        EventStateWatcher.Remove(ref m_global_options_changed_watcher, value);
      }
    }
    #endregion
  }
}
