// Written from its callers (CommandHandlerManager's "Vault_CheckIn", the browser's check-in command, the
// event watcher's check-in before a new document): checks the document's file in to the vault.
using System.IO;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.Pelvotor.VaultPlugin.Application;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    public class CheckInCommandHandler : CommandHandler
    {
        /// <summary>An edited active document is saved to its file first, so what is checked in is what the user sees.</summary>
        public override bool OnCommand(CommandSource source)
        {
            VaultDocument vaultDoc = GetDocumentByCommandSource(source);
            if (vaultDoc == null) return false;
            if (vaultDoc == VaultPluginApplication.Instance.FrameworkContext.ActiveVaultDocument && vaultDoc.IsDirty)
            {
                VaultPluginApplication.Instance.SaveFile();
            }
            return CheckIn(vaultDoc);
        }

        /// <summary>
        /// The local file becomes the vault's next version and the check-out ends (the local copy turns
        /// read-only). A file the vault does not hold yet is added, to the vault folder its place in the
        /// working folder maps to; a file outside the working folder is not added. The document takes its
        /// new status.
        /// </summary>
        public static bool CheckIn(VaultDocument document)
        {
            if (document == null || document.File == null) return false;

            Result checkInResult;
            if (document.IsVaulted)
            {
                checkInResult = Autodesk.DataManagement.Addin.Framework.Entry.ActiveDataController.CheckIn(document.File.VDAFile, string.Empty);
            }
            else
            {
                string vaultFolder = VaultUtils.PreserveLocationsInWorkingFolder(Path.GetDirectoryName(document.File.LocalFile));
                if (vaultFolder == null) return false;
                checkInResult = Autodesk.DataManagement.Addin.Framework.Entry.ActiveDataController.Add(document.File.VDAFile, vaultFolder);
            }
            if (!checkInResult.Succeeded)
            {
                if (checkInResult.Exception != null)
                    VaultUtils.HandleVaultException(checkInResult.Exception);
                return false;
            }
            VaultUtils.UpdateVaultDocument(document, false);
            return true;
        }

        public override bool IsCommandEnabled(CommandSource source)
        {
            if (Autodesk.Pelvotor.Api.Application.MainDocument != null && Autodesk.Pelvotor.Api.Application.MainDocument.IsClear)
                return false;
            VaultDocument checkInDoc = GetDocumentByCommandSource(source);
            if (checkInDoc == null || checkInDoc.File == null || checkInDoc.File.LocalFileStatus == null) return false;
            return VaultPluginApplication.Instance.AppLoginManager.IsSignedIn && checkInDoc.File.LocalFileStatus.CanParticipateCheckIn;
        }

        public override bool IsRefreshNeededAfterCommand
        {
            get { return true; }
        }
    }
}
