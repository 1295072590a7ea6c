// Written from its callers (CommandHandlerManager's "Vault_ChangeState", the browser's change-state
// command and its IsChangeStateVisible): changes the life-cycle state of the document's file through the
// vault client's change-state command.
using Autodesk.Pelvotor.VaultPlugin.Application;
using vltEntry = Autodesk.DataManagement.Addin.Vault.Entry;
using vltCmd = Autodesk.DataManagement.Addin.Vault.Command;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    public class ChangeStateCommandHandler : CommandHandler
    {
        /// <summary>False when the client has no change-state command.</summary>
        public override bool OnCommand(CommandSource source)
        {
            VaultDocument vaultDoc = GetDocumentByCommandSource(source);
            if (vaultDoc == null || !vaultDoc.IsVaulted) return false;
            var cmd = vltEntry.CmdManager.Get(vltCmd.Id.ChangeState);
            if (cmd == null) return false;
            cmd.Execute(vaultDoc.File.VDAFile);
            VaultUtils.UpdateVaultDocument(vaultDoc, false);
            return true;
        }

        /// <summary>The state of a vaulted file that is not checked out can change.</summary>
        public override bool IsCommandEnabled(CommandSource source)
        {
            VaultDocument vaultDoc = GetDocumentByCommandSource(source);
            if (vaultDoc == null || vaultDoc.File == null) return false;
            return VaultPluginApplication.Instance.AppLoginManager.IsSignedIn && vaultDoc.IsVaulted && !vaultDoc.File.CheckedOut;
        }

        /// <summary>A base vault server has no life cycles, so the command is hidden there.</summary>
        public override bool IsCommandVisible(CommandSource source)
        {
            return !VaultPluginApplication.Instance.AppLoginManager.IsBaseVaultServer();
        }

        public override bool IsRefreshNeededAfterCommand
        {
            get { return true; }
        }
    }
}
