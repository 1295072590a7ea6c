/*
 * Handles three vault commands: refresh, undo check-out and toggling the vault browser pane.
 * Refresh updates the document found from the command source and downloads its file. It then
 * copies each downloaded file's status onto the open document with the same master id, and asks
 * the active document to update its files. Undo check-out runs the undo and, when it succeeds,
 * passes the same command source to the handler registered as "Vault_Refresh". The refresh and
 * undo handlers are enabled only when the main document is not clear, a document is found, the
 * user is signed in and the document is vaulted.
 */
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.VaultPlugin.Application;
using Autodesk.VaultBrowser.Controller;
using Autodesk.VaultBrowser.Model;
using Autodesk.VaultBrowser.Utils;
using Connectivity.Services.Document;
using System;
using System.IO;
using System.Web.Services.Protocols;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    /// <summary>
    /// Refresh command handler: updates the vaulted document and downloads it from the vault,
    /// then refreshes the file data of the documents opened in the application.
    /// </summary>
    public class RefreshCommandHandler : CommandHandler
    {
        /// <summary>
        /// IsRefreshNeededAfterCommand reports this field; nothing here changes it, so it stays
        /// true.
        /// </summary>
        private bool m_is_refresh_needed = true;
        public override bool OnCommand(CommandSource source)
        {
            VaultDocument vaultDoc = GetDocumentByCommandSource(source);
            if (vaultDoc == null) return false;
            // A missing file or a failed attribute read leaves this false, so the file is treated
            // as writable and gets ActionDownload.
            bool IsLocalFileReadOnly = false;
            if (IOUtils.IsFileExisting(vaultDoc.File.LocalFile))
            {
                Result<FileAttributes, Exception> fileAttrs = IOUtils.FileGetAttributes(vaultDoc.File.LocalFile);
                if (fileAttrs.isOk)
                    IsLocalFileReadOnly = ((fileAttrs.Ok & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
            }

            try
            {
                VaultUtils.UpdateVaultDocument(vaultDoc, true);
                // Checked after the update, so it reads the document's status as the update leaves
                // it; an unvaulted document skips the download and still returns true.
                if (vaultDoc.IsVaulted)
                {
                    var getFileProvider = new DownloadDataProvider();
                    getFileProvider.Options = new Autodesk.DataManagement.Addin.Workflow.DownloadOptions();
                    // Gets the latest version either on a base vault server or when refresh is set
                    // to get latest; otherwise IsLatest stays false.
                    getFileProvider.Options.IsLatest = VaultPluginApplication.Instance.AppLoginManager.IsBaseVaultServer()
                                                     || VaultPluginApplication.RefreshGetsLatest();
                    Autodesk.DataManagement.Addin.Workflow.DownloadOptions.Actions actions =
                        IsLocalFileReadOnly
                        ? Autodesk.DataManagement.Addin.Workflow.DownloadOptions.Actions.ActionNone
                        : Autodesk.DataManagement.Addin.Workflow.DownloadOptions.Actions.ActionDownload;

                    Autodesk.DataManagement.Addin.Framework.Currency.Result returnResult =
                       VaultUtils.DownloadFilesFromVault(vaultDoc, getFileProvider, actions);
                    // Reads as "ProcessedFiles is null, or the exception is a SOAP or web
                    // exception". A result with processed files and any other exception continues
                    // to the update loop.
                    if (returnResult.ProcessedFiles == null || returnResult.Exception != null && (returnResult.Exception is System.Web.Services.Protocols.SoapException || returnResult.Exception is System.Net.WebException))
                        return false;
                    else
                    {
                        //after refresh, set the VDA File data (e.g. VDA File Version) of the VaultDocument being refreshed 
                        foreach (Autodesk.DataManagement.Addin.Framework.Currency.IFileStatus processedFile in returnResult.ProcessedFiles)
                        {
                            Autodesk.DataManagement.Addin.Vault.FileInfo vaultFile = processedFile as Autodesk.DataManagement.Addin.Vault.FileInfo;
                            if (vaultFile != null)
                            {
                                // The open document is looked up by master id, so the update
                                // reaches the document instance the application holds, which may
                                // differ from vaultDoc. Processed files with no open document are
                                // skipped.
                                VaultDocument aVaultDocOpenedInNav = VaultPluginApplication.Instance.FrameworkContext.GetDocumentByMaterId(vaultFile.Vault.MasterId);
                                if (aVaultDocOpenedInNav != null)
                                {
                                    aVaultDocOpenedInNav.File.VDAFile = processedFile.File;
                                    aVaultDocOpenedInNav.File.LocalFileStatus = processedFile;
                                }
                            }
                        }

                        // Called once, after every processed file's data has been recorded.
                        Autodesk.Pelvotor.Api.Application.ActiveDocument.UpdateFiles();
                    }
                }
            }
            catch (SoapException es)
            {
                VaultUtils.ShowVaultServerException(es);
                return false;
            }
            catch (Autodesk.Connectivity.Extensibility.Framework.ExtensionException ee)
            {
                VaultUtils.ShowVaultExtensionException(ee);
                return false;
            }
            return true;
        }

        public override bool IsCommandEnabled(CommandSource source)
        {
            // Once a main document exists and is clear, the command stays disabled whatever
            // document the source resolves to.
            if (Autodesk.Pelvotor.Api.Application.MainDocument != null && Autodesk.Pelvotor.Api.Application.MainDocument.IsClear)
                return false;
            VaultDocument aVaultDoc = GetDocumentByCommandSource(source);
            if (aVaultDoc == null) return false;
            VaultPluginApplication nwApp = VaultPluginApplication.Instance;
            if (!nwApp.AppLoginManager.IsSignedIn || !aVaultDoc.IsVaulted)
                return false;

            return true;
        }

        public override bool IsRefreshNeededAfterCommand
        {
            get { return m_is_refresh_needed; }
        }
    }

    /// <summary>
    /// UndoCheckOut command handler make it call when a file is undo checked-out.
    /// </summary>
    public class UndoCheckOutCommandHandler : CommandHandler
    {
        /// <summary>
        /// Never changed here, so the property always reports true.
        /// </summary>
        private bool m_is_refresh_needed = true;

        public override bool OnCommand(CommandSource source)
        {
            VaultDocument vaultDoc = GetDocumentByCommandSource(source);
            if (vaultDoc == null) return false;
            Autodesk.DataManagement.Addin.Framework.Currency.Result undoCheckResult =
                Autodesk.DataManagement.Addin.Framework.Entry.ActiveDataController.UndoCheckOut(vaultDoc.File.VDAFile);
            // On failure, any exception is passed to the vault exception handler first. Error
            // codes "1013" and "1084" still return true; every other failure returns false.
            if (undoCheckResult.Succeeded)
            {
                // Reuses the refresh handler with the same source, so the local copy and open
                // documents are reloaded after the undo; its result becomes this command's result.
                CommandHandler refreshCommand = VaultPluginApplication.Instance.VaultCommandManager.GetCommandHandler("Vault_Refresh");
                return refreshCommand.OnCommand(source);
            }
            else if (undoCheckResult.Exception != null)
                VaultUtils.HandleVaultException(undoCheckResult.Exception);

            //"1013" means "File not checked out, updated or deleted.".
            if (undoCheckResult.ErrorCode == "1013" || undoCheckResult.ErrorCode == "1084")
                return true;
            else
                return false;

        }

        public override bool IsCommandEnabled(CommandSource source)
        {
            if (Autodesk.Pelvotor.Api.Application.MainDocument != null && Autodesk.Pelvotor.Api.Application.MainDocument.IsClear)
                return false;
            VaultDocument undoCheckOutDoc = GetDocumentByCommandSource(source);
            // File is checked before LocalFileStatus is read, because the status is reached
            // through File.
            if (undoCheckOutDoc == null || undoCheckOutDoc.File == null) return false;
            VaultPluginApplication nwApp = VaultPluginApplication.Instance;
            // The file status must also allow undo check-out; signed-in and vaulted alone are not
            // enough.
            if (!nwApp.AppLoginManager.IsSignedIn || !undoCheckOutDoc.IsVaulted
                || !undoCheckOutDoc.File.LocalFileStatus.CanParticipateUndoCheckOut)
                return false;

            return true;
        }

        public override bool IsRefreshNeededAfterCommand
        {
            get { return m_is_refresh_needed; }
        }
    }

    /// <summary>
    /// The handler class of vault browser command
    /// </summary>
    public class VaultBrowserCommandHandler : CommandHandler
    {
        public VaultBrowserCommandHandler()
        {
        }

        public override bool OnCommand(CommandSource source)
        {
            // The toggle command is looked up by name on every call; if it is not found, or is not
            // a ToggleCommand, the handler returns false without doing anything.
            Autodesk.Pelvotor.Gui.Command.ToggleCommand toggleCommand = CommandManager.FindCommand("VaultBrowserCommand.Pelvotor") as ToggleCommand;
            if (toggleCommand != null)
            {
                toggleCommand.Execute(toggleCommand, LcUCIPExecutionContext.UserInterface);
                return true;
            }
            return false;
        }

        public override bool IsCommandEnabled(CommandSource source)
        {
            return true;
        }

        /// <summary>
        /// Gets if the doc pane is visible
        /// </summary>
        /// <param name="source">command source</param>
        /// <returns>true if the doc pane is visible; false if not</returns>
        public override bool IsCommandChecked(CommandSource source)
        {
            // The checked state follows the dock pane's visibility; a pane that doesn't exist yet
            // counts as unchecked.
            if (VaultBrowserDockPane.MyPlugin != null && VaultBrowserDockPane.MyPlugin.Visible)
                return true;
            return false;
        }
    }
}
