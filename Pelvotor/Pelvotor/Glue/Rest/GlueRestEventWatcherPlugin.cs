using System;

using Autodesk.Pelvotor.Api;              // Document
using Autodesk.Pelvotor.Api.Plugins;      // EventWatcherPlugin

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    [Autodesk.Pelvotor.Api.Plugins.Plugin("GlueRestEventWatcherPlugin", "Pelvotor")]
    [Autodesk.Pelvotor.Internal.ApiImplementation.PluginLicense("<plugin-license-key>")]
    public class GlueRestEventWatcherPlugin : EventWatcherPlugin
    {
        /// <summary>
        /// This is called once when the plugin is initialized at app startup.  It is always
        /// called on the UI thread and is the best place to register event handlers.  It
        /// is not called for batch utilities mode or when the file protocol plugin is
        /// disabled via the AUTODESKVAULT environment variable.
        /// </summary>
        public override void OnLoaded()
        {
            // This must run before any document event or protocol call, because they all use
            // GlueRestImpl.CSharpInstance.
            GlueRestImpl.Init(GlueRestImpl.InitMode.Normal);
            Application.MainDocumentChanged += Application_MainDocumentChanged;
            Application.MainDocumentChanging += Application_MainDocumentChanging;
        }

        /// <summary>
        /// Clears the session document before the switch, so the service never holds a document
        /// that is being replaced.
        /// </summary>
        private void Application_MainDocumentChanging(object sender, EventArgs e)
        {
            // Both checks are needed: the interface may be absent, and when there is no current
            // document there is nothing to detach.
            if (LcGrInterface.Instance != null && Autodesk.Pelvotor.Api.Application.MainDocument != null)
            {
                GlueRestImpl.CSharpInstance.SetDocument(null);
            }
        }

        private void Application_MainDocumentChanged(object sender, EventArgs e)
        {
            if (LcGrInterface.Instance != null && Autodesk.Pelvotor.Api.Application.MainDocument != null)
            {
                // The instance is only told about a new document once a main document actually
                // exists.
                GlueRestImpl.CSharpInstance.SetDocument(Autodesk.Pelvotor.Api.Application.MainDocument);
            }
        }


        /// <summary>
        /// This is called once when the plugin is unloaded at app shutdown.  It is always
        /// called on the UI thread.
        /// </summary>
        public override void OnUnloading()
        {
            // Shuts down the service layer that OnLoaded started; the event handlers are not
            // unhooked first.
            GlueRestImpl.Term();
        }
    }
}
