/*
 * Signs out of the vault. If a session is still active afterwards, it reactivates the document and
 * resets the working folder; cached documents are refreshed in every case.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.Pelvotor.VaultPlugin.Application;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
   /// <summary>
   /// Logout command handler...
   /// </summary>
   public class LogOutCommandHandler : CommandHandler
   {
      /// <summary>
      /// Written by OnSignOut on each command and read by IsRefreshNeededAfterCommand, so that
      /// property reflects the last sign-out.
      /// </summary>
      bool m_is_server_changed = false;

      public LogOutCommandHandler()
      {
      }

      public override bool OnCommand(CommandSource source)
      {
         bool signOutRet = VaultPluginApplication.Instance.AppLoginManager.OnSignOut(true, out m_is_server_changed);

         if (VaultPluginApplication.Instance.AppLoginManager.IsSignedIn)
         {
            //login again...
            VaultPluginApplication.Instance.OnActivateDocument();

            // The working folder becomes the local path mapped to the vault root "$".
            VaultUtils.VaultWorkingFolder = VaultWrapper.RetrivePhysicalPath("$");
         }

         VaultPluginApplication.Instance.FrameworkContext.UpdateVaultDocuments();

         return signOutRet;
      }

      public override bool IsCommandEnabled(CommandSource source)
      {
         return VaultPluginApplication.Instance.AppLoginManager.IsSignedIn;
      }

      public override bool IsRefreshNeededAfterCommand
      {
         get
         {
            return m_is_server_changed || VaultPluginApplication.Instance.AppLoginManager.IsSignedIn == false;
         }
      }

   }
}
