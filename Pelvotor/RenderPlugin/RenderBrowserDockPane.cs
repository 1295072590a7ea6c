/*
 * WPF dock pane that shows a TabsWindow driven by a TabsWindowVM. The view model is held in a
 * static property so the ribbon command, the interop callbacks and the event watcher can reach it
 * without a pane reference, and MyPlugin exposes the loaded pane itself.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Microsoft.VisualBasic;
using Microsoft.Win32;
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

#pragma warning disable 618
namespace Autodesk.Pelvotor.RenderPlugin
{
    using LcUSession = PelvoTor.clr.LcUSession;
    using LcUOption = PelvoTor.clr.LcUOption;

    [Plugin("RenderBrowserDockPane", "Pelvotor", DisplayName = "Autodesk Rendering (non-localized)", SupportsIsSelfEnabled = true)]
    [PluginLicense("3e06b14f822f039e99850f660023df3252fa85508eef9cba4a5788f0f17ebea789fa55044568bd92b8efba9af059f4aa")]
    [DockPanePlugin(510, 295, FixedSize = false, AutoScroll = true,
    MinimumWidth = 510, MinimumHeight = 295)]
    [Strings("render.plugin.name")]
    public sealed class RenderBrowserDockPane : WPFDockPanePlugin<RenderBrowserDockPane>
    {

        /// <summary>
        /// In development licensing mode the pane is enabled only when the tools.render.display
        /// option is true, and a missing option leaves on false; in any other mode it is always
        /// enabled.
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

        public event EventHandler VisibleChanged;
        public override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // Raised after the base handling, with this pane as sender and null event arguments,
            // so handlers must not read the arguments.
            if (VisibleChanged != null)
            {
                VisibleChanged(this,null);
            }
        }

        protected override BaseVM VM
        {
            get
            {
                // Created once on first access and then reused, because the setter is private and
                // this getter is its only caller.
                if (ViewModel == null)
                {
                    ViewModel = new TabsWindowVM();
                }
                return ViewModel;
            }
        }

        internal static BaseVM ViewModel
        {
            get;
            private set;
        }

        protected override FrameworkElement UI
        {
            get
            {
                // Each read builds a new TabsWindow.
                return new TabsWindow();
            }
        }

        protected override string DefaultHelpID
        {
            get { return "dlg_RENDERBROWSER_WND"; }
        }

        internal static RenderBrowserDockPane MyPlugin
        {
            // Null while the pane plugin is not loaded.
            get { return RenderBrowserDockPane.LoadedInstance; }
        }
    }
}
#pragma warning restore 618
