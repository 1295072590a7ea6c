/*
 * Adds a Help menu entry that opens the "plugin_HELP_VAULT" topic in the default help file. The
 * entry is enabled only while VaultPluginApplication reports that the plugin is turned on.
 */
using System.Windows;

using Autodesk.Pelvotor.Api.Plugins;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.VaultPlugin.Application;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.VaultPlugin
{
    [Plugin("Vault_HelpTopics", "Pelvotor", DisplayName = "Vault Help Topics (non-localized)", SupportsIsSelfEnabled = true)]
    [PluginLicense("PLUGIN_LICENSE_KEY_PLACEHOLDER")]
    [AddInPlugin(AddInLocation.Help)]
    [Strings("vault.help.plugin.name")]
    public class VaultHelpPlugin : AddInPlugin
    {
        private const string VAULT_HELP_ID = "plugin_HELP_VAULT";

        public override int Execute(params string[] parameters)
        {
            NWHelp.ShowHelp(NWHelp.DefaultHelpFile, VAULT_HELP_ID);
            // Returns 0 whatever ShowHelp returns.
            return 0;
        }

        protected override bool IsSelfEnabled()
        {
            return VaultPluginApplication.Instance.IsPlugInTurnedOn;
        }
    }
}
