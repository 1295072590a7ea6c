/*
 * Holds the Yes/No prompts used around vault files. One asks whether to check in changes before a
 * file closes, one asks whether to check out a vaulted file after an edit, and a generic prompt
 * supplies a default caption. Each returns true only when the user answers Yes; when its condition
 * is not met, no dialog is shown and false is returned.
 */
using System;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Api;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
   public  class Options
   {
      #region static methods
      public static bool ConfirmCheckInChangesBeforeCloseFile(VaultDocument document)
      {
         // IsVaulted is tested first, so VaultFileInfo is read only for vaulted documents.
         if (document.IsVaulted
            && document.File.VaultFileInfo.CheckedOut
            && document.File.LocalFileStatus.IsLocalModified)
         {
            string caption = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("VaultPlugin_CloseFileOptionTitle");
            string message = String.Format( Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("VaultPlugin_CloseFileOption"), document.File.LocalFile);

            return PromptDialog(caption, message);
         }

         return false;
      }

      public static bool ConfirmCheckOutAfterFileEdit(VaultDocument document)
      {
         if (document.IsVaulted)
         {
            if (document.File.VaultFileInfo.CheckedOut == false)
            {
               // The message is formatted with the active document's file name.
               string message = string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("VaultPlugin_FileEditOption"),Autodesk .Pelvotor .Api .Application .ActiveDocument.FileName);
               string caption = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("VaultPlugin_FileEditOptionTitle");

               return PromptDialog(caption, message);
            }
         }

         return false;
      }

      public static bool PromptDialog(string caption, string message)
      {
         // A null or empty caption falls back to the plugin's default caption.
         if (string.IsNullOrEmpty(caption))
         {
             caption = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("VaultPlugin_Caption");
         }
         Gui.Interface.NWDialogResult result = NWMessageBox.Show(message,
             caption,
                       Gui.Interface.DialogButtons.YesNo,
                       NWMessageBox.Icon.Question);

         return (result == Gui.Interface.NWDialogResult.Yes);
      }
      #endregion
   }
}
