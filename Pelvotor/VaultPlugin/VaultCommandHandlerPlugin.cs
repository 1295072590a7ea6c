/*
 * Routes the Vault_* ribbon commands declared in the attributes to
 * VaultPluginApplication.Instance, and takes enabled, visible and checked states from its
 * VaultCommandManager. Every entry point first checks IsPlugInTurnedOn. When the plugin is off,
 * execution returns 0, commands are hidden and the ribbon tab cannot execute. ExecuteCommand
 * updates the active-document state before running a command. It shows server and network
 * exceptions in message boxes instead of letting them propagate. Help requests become topic ids by
 * prefixing the command name with a fixed string.
 */
using System.Net;
using System.Reflection;
using System.Web.Services.Protocols;

using Autodesk.Pelvotor.Api.Plugins;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.VaultPlugin.Framework;
using Autodesk.Pelvotor.VaultPlugin.Application;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.VaultPlugin
{
    [Plugin("VaultCommandHandler", "Pelvotor", SupportsIsSelfEnabled = true)]
    [PluginLicense("PLUGIN_LICENSE_KEY_PLACEHOLDER")]
    [Command("Vault_GoToVault")]
    [Command("Vault_LogIn", LoadForCanExecute = true)]
    [Command("Vault_LogOut")]
    [Command("Vault_Open")]
    [Command("Vault_AppendOptions")]
    [Command("Vault_Append")]
    [Command("Vault_Merge")]
    [Command("Vault_Refresh")]
    [Command("Vault_CheckIn")]
    [Command("Vault_CheckOut")]
    [Command("Vault_UndoCheckOut")]
    [Command("Vault_Browser", CanToggle = true)]
    [Command("Vault_ChangeState")]
    [RibbonTab("ID_TabVault")]
    [RibbonLayout("VaultTab.xaml")]
    public sealed class VaultCommandHandlerPlugin : CommandHandlerPlugin
    {
        private const string VAULT_COMMANDS_HELP_ID = "cmd_VaultCommandHandler.Pelvotor.";

        /// <summary>
        /// Returns 1 only when VaultPluginApplication reports that the command succeeded. It
        /// returns 0 when the plugin is off, when the command reports failure, or when an exception
        /// is caught. A TargetInvocationException produces a message only if it wraps a
        /// WebException; any other inner exception is swallowed silently and 0 is returned.
        /// </summary>
        public override int ExecuteCommand(string commandId, params string[] parameters)
        {
            int handlerReturnValue = 0;
            try
            {   
                if (!VaultPluginApplication.Instance.IsPlugInTurnedOn)
                {
                    return handlerReturnValue;
                }
                // Called before every command so that the command works against the currently
                // active document.
                VaultPluginApplication.Instance.OnActivateDocument(false);
                if (VaultPluginApplication.Instance.ExecuteCommand(commandId, CommandSource.ActiveDocument))
                {
                    handlerReturnValue = 1;
                }
            }
            catch (SoapException ex)
            {
                VaultUtils.ShowVaultServerException(ex);
            }
            catch (WebException webEx)
            {
                Autodesk.Pelvotor.Gui.NWMessageBox.Show(webEx.Message);
            }
            catch (TargetInvocationException targetEx)
            {
                if (targetEx.InnerException != null && (targetEx.InnerException is WebException))
                    Autodesk.Pelvotor.Gui.NWMessageBox.Show(targetEx.InnerException.Message);
            }
            return handlerReturnValue;
        }

        public override CommandState CanExecuteCommand(string commandId)
        {
            // Properties left unset keep the CommandState defaults. When the plugin is off, only
            // IsVisible is set explicitly, to false.
            CommandState state = new CommandState();
            if (VaultPluginApplication.Instance.IsPlugInTurnedOn)
            {
                state.IsEnabled = CommandManager.IsCommandEnabled(commandId, CommandSource.ActiveDocument);
                state.IsVisible = CommandManager.IsCommandVisible(commandId, CommandSource.ActiveDocument);
                state.IsChecked = CommandManager.IsCommandChecked(commandId, CommandSource.ActiveDocument);
            }
            else
            {
                state.IsVisible = false;
            }
            return state;
        }

        /// <summary>
        /// For handling commands with names extension (displayed without extension in UI).
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override bool TryShowCommandHelp(string name)
        {
            NWHelp.IgnoreHelpRequest = false;
            // For name "Vault_CheckIn", the requested topic is
            // "cmd_VaultCommandHandler.Pelvotor.Vault_CheckIn".
            return NWHelp.ShowHelp(NWHelp.DefaultHelpFile, VAULT_COMMANDS_HELP_ID + name);
        }

        public override bool CanExecuteRibbonTab(string commandId)
        {
            return VaultPluginApplication.Instance.IsPlugInTurnedOn;
        }

        /// <summary>
        /// Reads through to the application's VaultCommandManager on each access, so it always
        /// reflects the current instance's manager.
        /// </summary>
        private CommandHandlerManager CommandManager
        {
            get
            {
                return VaultPluginApplication.Instance.VaultCommandManager;
            }
        }

        protected override bool IsSelfEnabled()
        {
            return VaultPluginApplication.Instance.IsPlugInTurnedOn;
        }
    }
}
