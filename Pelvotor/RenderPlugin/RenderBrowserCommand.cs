/*
 * Ribbon command, bound to Ctrl+F4, that opens or closes the render browser dock pane named by
 * DockPanePluginID. When the pane is being shown, the document's graphics system is switched to
 * the Autodesk one and the render GUI enabled state is recomputed. On every run the pane's first
 * tab is selected if its view model exists.
 */
using System.Windows;
using System.Windows.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.View.Command;
using Autodesk.Pelvotor.RenderPlugin.VM;
using Autodesk.Pelvotor.RenderPlugin.View;
using Autodesk.Pelvotor.RenderPlugin.Properties;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.RenderPlugin.Framework;

#pragma warning disable 618
namespace Autodesk.Pelvotor.RenderPlugin
{
	[Plugin("RenderBrowserCommand", "Pelvotor", DisplayName = "Autodesk Rendering (non-localized)")]
	[PluginLicense("3e06b14f822f039e99850f660023df3252fa85508eef9cba4a5788f0f17ebea789fa55044568bd92b8efba9af059f4aa")]
	[AddInPlugin(AddInLocation.Home,CanToggle = false, LoadForCanExecute = true, Shortcut = "Ctrl+F4")]
	public class RenderBrowserCommand : DockPaneRibbonCommand
	{
		protected override string DefaultHelpID
		{
			// The help ID is "cmd_" followed by this command's Id.
			get { return "cmd_" + this.Id; }
		}

		protected override string DockPanePluginID
		{
			get
			{
				// Matches the name and developer in RenderBrowserDockPane's Plugin attribute,
				// joined by a dot.
				return "RenderBrowserDockPane.Pelvotor";
			}
		}

		protected override string FallbackDockPanePluginName
		{
			get
			{
				return "Autodesk Rendering";
			}
		}

		protected override void OnExecute(bool visible)
		{
			if ((visible) && (Autodesk.Pelvotor.Api.Application.Gui != null))
			{

                // If the current graphics system is not Autodesk Rendering, we would switch the current
                // graphics system to Autodesk Rendering.
                LcOwRendererManager.UpdateGraphicsSystem(Autodesk.Pelvotor.Api.Application.MainDocument.State, LcOpGraphicsSystem.ElementGraphicsSystem_ARX);

                if (RenderEventWatcherPlugin.MyPlugin != null)
                {
                    // The GUI is enabled only when the render GUI is allowed and no render is in
                    // progress.
                    RenderEventWatcherPlugin.MyPlugin.UpdateRenderGUIState(RenderEventWatcherPlugin.MyPlugin.IsRenderGUIEnabled && !CommandHandlerManager.Instance.IsRendering);
                }
			}
            // Runs for both showing and hiding; ViewModel stays null until the pane first builds
            // it.
            TabsWindowVM vm = RenderBrowserDockPane.ViewModel as TabsWindowVM;
            if (vm != null)
            {
                vm.SelectedIndex = 0;
            }
		}
	}
}
#pragma warning restore 618
