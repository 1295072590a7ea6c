using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;

namespace Autodesk.Pelvotor.Timeliner
{
  [Plugin(
    "TimelinerApiPlugin",
    "Pelvotor")]
  [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
  public sealed class TimelinerApiPlugin : EventWatcherPlugin
  {
    /// <summary>
    /// Options are defined before the document handlers are attached, so they exist by the time a
    /// document initialises the API.
    /// </summary>
    public override void OnLoaded()
    {
      // Ensure we create our new options before the options are read in from the user profile.
      Options.DefineOptions();

      Application.MainDocumentChanged += OnMainDocumentChanged;
      Application.MainDocumentChanging += OnMainDocumentChanging;
    }

    // OnMainDocumentChanged
    // This method is called when the application's main document has changed.  This gives us a chance to
    // set an event watcher for a specific piece of data for a given state, which we only want to do when
    // the document has actually changed...
    private void OnMainDocumentChanged(object sender, EventArgs args)
    {
      // Every non-null new document gets the API started and the task handler attached; the
      // Changing handler undoes both for the outgoing document, keeping them paired.
      if (Application.MainDocument != null)
      {
        TimelinerImpl.InitialiseAPI(Application.MainDocument);

        TimelinerCurrentTask.CurrentTaskChanged += CurrentTimelinerTask_Changed;
      }
    }

    private void OnMainDocumentChanging(object sender, EventArgs args)
    {
      if (Application.MainDocument != null)
      {
        // Detach before terminating so no task change arrives for a document whose API is being
        // shut down.
        TimelinerCurrentTask.CurrentTaskChanged -= CurrentTimelinerTask_Changed;

        TimelinerImpl.TerminateAPI(Application.MainDocument);
      }
    }

    /// <summary>
    /// Runs in reverse of OnLoaded: document handlers are removed before the options they may read
    /// are undefined.
    /// </summary>
    public override void OnUnloading()
    {
      // We have to be sure to detach our change listener when we get unloaded.
      Application.MainDocumentChanged -= OnMainDocumentChanged;
      Application.MainDocumentChanging -= OnMainDocumentChanging;

      Options.UndefineOptions();
    }

    private void CurrentTimelinerTask_Changed(object sender, TimelinerCurrentTaskNotifyEventArgs e)
    {
      // Could be null as the current selected task has changed to null ( Reset )...
      if (e != null)
      {
        // Brings up the dock pane for any non-null task change notification.
        TimelinerDockPanePlugin.Activate();
      }
    }
  }
}
