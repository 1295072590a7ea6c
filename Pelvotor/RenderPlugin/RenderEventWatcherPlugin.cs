/*
 * Keeps the render UI in step with the current document. OnLoaded records this plugin in a static
 * field and watches main document switches; each switch with an active document subscribes to
 * document info changes, global option changes and ray trace failures. Those handlers close the
 * current rendering and recompute whether the render GUI may be used, and UpdateRenderGUIState
 * pushes the result both to the unmanaged material manager and to the dock pane's view model.
 * OnUnloading detaches the handlers and clears the static field, so MyPlugin is null whenever the
 * plugin is not loaded.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Gui.InteropHelper;
using Autodesk.Pelvotor.RenderPlugin.Framework;

#pragma warning disable 618
namespace Autodesk.Pelvotor.RenderPlugin
{
    using LcUSession = PelvoTor.clr.LcUSession;
    using LcUOption = PelvoTor.clr.LcUOption;

	[Plugin("RenderEventWatcherPlugin", "Pelvotor", SupportsIsSelfEnabled = true)]
	[PluginLicense("3e06b14f822f039e99850f660023df3252fa85508eef9cba4a5788f0f17ebea789fa55044568bd92b8efba9af059f4aa")]

	class RenderEventWatcherPlugin : EventWatcherPlugin
	{
        /// <summary>
        /// Set in OnLoaded and cleared in OnUnloading; the editor forms and the ribbon command read
        /// it through MyPlugin and skip their work when it is null.
        /// </summary>
        protected static RenderEventWatcherPlugin LoadedInstance = null;

        /// <summary>
        /// Same rule as the dock pane: in development licensing mode enabled only when
        /// tools.render.display is true, otherwise always enabled.
        /// </summary>
        protected override bool IsSelfEnabled()
        {
            if (string.Equals(LcUSession.GetWideString("licensing.mode"), "development", StringComparison.OrdinalIgnoreCase))
            {
                bool on = false;
                LcUOption.TryGetBoolean("tools.render.display", ref on);
                return on;
            }
            return true;
        }
		public override void OnLoaded()
		{
            LoadedInstance = this;
            // Only document switches are watched here; the other handlers are attached when a
            // document becomes the main one.
            Autodesk.Pelvotor.Api.Application.MainDocumentChanged += Application_MainDocumentChanged;
            Autodesk.Pelvotor.Api.Application.MainDocumentChanging += Application_MainDocumentChanging;
        }

        public override void OnUnloading()
        {
            if (Autodesk.Pelvotor.Api.Application.MainDocument != null)
            {
                MainDocumentInteropExtensions.GlobalOptionsChanged -= OnGlobalOptionsChanged;
            }

            if (Autodesk.Pelvotor.Api.Application.ActiveDocument != null)
            {
                Autodesk.Pelvotor.Api.Application.ActiveDocument.DocumentInfo.Changed -= DocumentInfo_Changed;
            }

            Autodesk.Pelvotor.Api.Interop.RenderInteropExtensions.RayTraceOnFail -= RenderInteropExtensions_RayTraceOnFail;
            Autodesk.Pelvotor.Api.Application.MainDocumentChanged -= Application_MainDocumentChanged;
            Autodesk.Pelvotor.Api.Application.MainDocumentChanging -= Application_MainDocumentChanging;
            LoadedInstance = null;
        }

        void Application_MainDocumentChanged(object sender, EventArgs e)
        {
            // Nothing is subscribed while there is no active document.
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument != null)
            {
                // Each handler is removed before it is added, so repeated document changes do not
                // stack duplicate subscriptions on the same event.
                Autodesk.Pelvotor.Api.Application.ActiveDocument.DocumentInfo.Changed -= DocumentInfo_Changed;
                Autodesk.Pelvotor.Api.Application.ActiveDocument.DocumentInfo.Changed += DocumentInfo_Changed;
                MainDocumentInteropExtensions.GlobalOptionsChanged -= OnGlobalOptionsChanged;
                MainDocumentInteropExtensions.GlobalOptionsChanged += OnGlobalOptionsChanged;
                Autodesk.Pelvotor.Api.Interop.RenderInteropExtensions.RayTraceOnFail -= RenderInteropExtensions_RayTraceOnFail;
                Autodesk.Pelvotor.Api.Interop.RenderInteropExtensions.RayTraceOnFail += RenderInteropExtensions_RayTraceOnFail;
            }
        }

        void Application_MainDocumentChanging(object sender, EventArgs e)
        {
            // The outgoing document's handler is detached, so no document keeps it once replaced.
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument != null)
            {
                Autodesk.Pelvotor.Api.Application.ActiveDocument.DocumentInfo.Changed -= DocumentInfo_Changed;
            }
        }

        void RenderInteropExtensions_RayTraceOnFail(object sender, EventArgs e)
        {
            // If ray tracing fails, close the current rendering.
            if (CommandHandlerManager.Instance != null)
            {
                // A ray trace failure runs the same Render_Close command that the ribbon uses.
                CommandHandlerManager.Instance.OnExecuteCommand("Render_Close");
            }
        }

		void DocumentInfo_Changed(object sender, SavedItemChangedEventArgs e)
		{
            // if the document changed, it means the rendering is off because of new data and then the current rendering image is out of date.
            if (CommandHandlerManager.Instance != null)
            {
                CommandHandlerManager.Instance.OnExecuteCommand("Render_Close");
            }
			
			// After the close, the enabled state is recomputed from the graphics system and active
			// sheet alone, without the in-progress render check used for option changes.
			UpdateRenderGUIState(this.IsRenderGUIEnabled);
		}

        private void OnGlobalOptionsChanged(object sender, EventArgs e)
        {
            // Close rendering when switching off from Autodesk Rendering.
            if (Autodesk.Pelvotor.Api.Application.Gui != null)
            {
                // The main GUI is cast to NWForm to find a dock window by its fixed ID; when the
                // graphics system is no longer the Autodesk one and that window is visible, it is
                // marked closed and hidden.
                Gui.Interface.IDockWindow dock = ((Gui.ToolkitWrappers.NWForm)Autodesk.Pelvotor.Api.Application.Gui).GetDockWindow("aa569fc7-03b9-587b-8e9f-36ac2465d29a");
                if (!LcOwRendererManager.IsAutodeskGraphicsSystem(Autodesk.Pelvotor.Api.Application.MainDocument.State) &&
                    dock.Visible)
                {
                    dock.Closed = true;
                    dock.Visible = false;
                }
            }
            // Enabled only when the render GUI is allowed and no render is running; a missing
            // manager counts as not rendering.
            UpdateRenderGUIState(this.IsRenderGUIEnabled && (CommandHandlerManager.Instance == null || !CommandHandlerManager.Instance.IsRendering));
        }

        public void UpdateRenderGUIState(bool bEnabled)
        {
			// The unmanaged editors are updated first; the view model is updated only once the
			// dock pane has created it.
			LcReMaterialManager.Instance().SetRenderGUIEnabled(bEnabled);
            Autodesk.Pelvotor.RenderPlugin.VM.TabsWindowVM vm = RenderBrowserDockPane.ViewModel as Autodesk.Pelvotor.RenderPlugin.VM.TabsWindowVM;
            if (vm != null)
            {
                vm.IsGUIEnabled = bEnabled;
            }
        }

        public bool IsRenderGUIEnabled
        {
            get
            {
                // True only when the main document uses the Autodesk graphics system and the
                // active sheet exists and is a standard view; for example, no active sheet gives
                // false even under the Autodesk system.
                return (LcOwRendererManager.IsAutodeskGraphicsSystem(Autodesk.Pelvotor.Api.Application.MainDocument.State) &&
                    Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveSheet != null && 
					Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveSheet.SheetType == SheetType.StandardView);
            }
        }
        
        internal static RenderEventWatcherPlugin MyPlugin
        {
            get { return LoadedInstance; }
        }
	}
}
#pragma warning restore 618
