/*
 * Hosts the browser dock pane and the ribbon command that opens it. VaultBrowserDockPane keeps a
 * single VaultBrowserVM in a static property, which the VM getter creates the first time it is
 * read. The pane turns the view model's file-view updating on and off to match its own visibility,
 * and it refreshes the panel whenever it becomes visible. VaultBrowserCommand finds the pane by
 * its plugin id string and supplies a help id and a fallback display name. Whether the pane is
 * enabled follows VaultPluginApplication.Instance.IsPlugInTurnedOn.
 */
using System.Windows;

using Autodesk.Pelvotor.Api.Plugins;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.VaultPlugin.Application;
using Autodesk.Pelvotor.VaultPlugin.VM;
using Autodesk.Pelvotor.VaultPlugin.View;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.VaultPlugin
{
    [Plugin("VaultBrowserDockPane", "Pelvotor", DisplayName = "Vault Browser (non-localized)", SupportsIsSelfEnabled = true)]
    [PluginLicense("PLUGIN_LICENSE_KEY_PLACEHOLDER")]
    [DockPanePlugin(120, 150, FixedSize = false, AutoScroll = true)]
    [Strings("vault.plugin.name")]
    public sealed class VaultBrowserDockPane : WPFDockPanePlugin<VaultBrowserDockPane>
    {   
        /// <summary>
        /// Static, so every pane instance shares one view model. Only the VM getter assigns it, and
        /// it stays null until that getter has run.
        /// </summary>
        internal static VaultBrowserVM ViewModel
        {
            get; private set;
        }

        internal static VaultBrowserDockPane MyPlugin
        {
            get
            {
                return LoadedInstance;
            }
        }

        protected override void OnCreateControlPane()
        {
            base.OnCreateControlPane();
            // Reads ViewModel directly, so the VM getter must already have created it by this
            // point.
            ViewModel.EnableUpdatingFilesView = MyPlugin.Visible;
        }

        protected override bool IsSelfEnabled()
        {
            return VaultPluginApplication.Instance.IsPlugInTurnedOn;
        }

        public override void OnVisibleChanged()
        {
            // Reading VM creates the view model if needed, so ViewModel is non-null inside this
            // block.
            if (VM != null)
            {
                ViewModel.EnableUpdatingFilesView = this.Visible;

                if (Visible)
                {
                    ViewModel.UpdateVaultBrowserPanel();
                }
            }
        }

        protected override BaseVM VM
        {
            get
            {
                if (ViewModel == null)
                {
                    ViewModel = new VaultBrowserVM();
                }
                return ViewModel;
            }
        }

        protected override FrameworkElement UI
        {
            // Builds a new VaultBrowserPane on every read.
            get { return new VaultBrowserPane(); }
        }

        protected override string DefaultHelpID
        {
            get { return this.Id; }
        }
    }

    [Plugin("VaultBrowserCommand", "Pelvotor", DisplayName = "Vault Browser (non-localized)")]
    [PluginLicense("PLUGIN_LICENSE_KEY_PLACEHOLDER")]
    [AddInPlugin(AddInLocation.None, CanToggle = true, LoadForCanExecute = true)]
    [Strings("vault.plugin.name")]
    public class VaultBrowserCommand : DockPaneRibbonCommand
    {
        protected override string DefaultHelpID
        {
            // The "cmd_" prefix keeps the command's help topic separate from the pane's, which
            // uses Id alone.
            get { return "cmd_" + this.Id; }
        }

        protected override string DockPanePluginID
        {
            // Built from the name and vendor in VaultBrowserDockPane's Plugin attribute, joined by
            // a dot. Renaming either one means changing this string too.
            get { return "VaultBrowserDockPane.Pelvotor"; }
        }

        protected override string FallbackDockPanePluginName
        {
            get { return Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("VaultBrowserDockPane.Pelvotor.DisplayName"); }
        }
    }
}
