using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Clash
{
  [Plugin("ClashEventWatcherPlugin", "Pelvotor")]
  [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
  public class ClashEventWatcherPlugin : EventWatcherPlugin
  {
    public override void OnLoaded()
    {
      // Options are defined at load time and removed again in OnUnloading.
      TestGridOptions.DefineOptions();
      ResultsTabOptions.DefineOptions();

      ClashTimeFormatOptions.DefineOptions();

      //Setup C/C++ API clash factory. Done at load time rather than
      //on each call so that we only have one instance of the C/C++ API up and running.
      Application.MainDocumentChanged += OnMainDocumentChanged;
      // Changing tears the engine down for the outgoing document; Changed sets it up for the
      // incoming one.
      Application.MainDocumentChanging += OnMainDocumentChanging;
    }


    void OnMainDocumentChanged(object sender, EventArgs args)
    {
      // With no document open there is nothing to initialise, for example after the last document
      // closes.
      if (Application.MainDocument != null)
      {
        ClashImpl.InitialiseApi(Application.MainDocument);
      }
    }

    void OnMainDocumentChanging(object sender, EventArgs args)
    {
      if (Application.MainDocument != null)
      {
        ClashImpl.TerminateApi(Application.MainDocument);
      }
    }

    public override void OnUnloading()
    {
      // Handlers are removed before the options are undefined, so no document change can arrive
      // after teardown.
      Application.MainDocumentChanged -= OnMainDocumentChanged;
      Application.MainDocumentChanging -= OnMainDocumentChanging;
      TestGridOptions.UndefineOptions();
      ResultsTabOptions.UndefineOptions();
      ClashTimeFormatOptions.UndefineOptions();
    }

  }
}
