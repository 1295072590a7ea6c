// Written from its callers (CommandHandlerManager's "Vault_CheckOut", the browser's check-out command, the
// event watcher's check-out after an edit): checks the document's file out of the vault.
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.Pelvotor.VaultPlugin.Application;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    public class CheckOutCommandHandler : CommandHandler
    {
        /// <summary>The file is checked out to this user and its local copy becomes writable; the document takes its new status.</summary>
        public override bool OnCommand(CommandSource source)
        {
            VaultDocument vaultDoc = GetDocumentByCommandSource(source);
            if (vaultDoc == null || !vaultDoc.IsVaulted) return false;

            Result checkOutResult = VaultWrapper.CheckOutFile(vaultDoc.File.VDAFile);
            if (!checkOutResult.Succeeded)
            {
                if (checkOutResult.Exception != null)
                    VaultUtils.HandleVaultException(checkOutResult.Exception);
                return false;
            }
            VaultUtils.UpdateVaultDocument(vaultDoc, false);
            return true;
        }

        public override bool IsCommandEnabled(CommandSource source)
        {
            if (Autodesk.Pelvotor.Api.Application.MainDocument != null && Autodesk.Pelvotor.Api.Application.MainDocument.IsClear)
                return false;
            VaultDocument checkOutDoc = GetDocumentByCommandSource(source);
            if (checkOutDoc == null || checkOutDoc.File == null) return false;
            if (!VaultPluginApplication.Instance.AppLoginManager.IsSignedIn || !checkOutDoc.IsVaulted
                || !checkOutDoc.File.LocalFileStatus.CanParticipateCheckOut)
                return false;

            return true;
        }

        public override bool IsRefreshNeededAfterCommand
        {
            get { return true; }
        }
    }
}
