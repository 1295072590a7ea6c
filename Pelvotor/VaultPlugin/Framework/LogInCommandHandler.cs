/*
 * Signs the user in to the vault. On success it reruns document activation and refreshes every
 * cached document's vault status through the framework context. The command is enabled only while
 * signed out, and asks for a UI refresh only when a sign-in is in effect afterwards.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.Pelvotor.VaultPlugin.Application;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
   public class LogInCommandHandler : CommandHandler
   {
      public LogInCommandHandler()
      {
      }

      public override bool OnCommand(CommandSource source)
      {
         bool signInRet = VaultPluginApplication.Instance.AppLoginManager.OnSignIn();

         if (signInRet)
         {
            VaultPluginApplication.Instance.OnActivateDocument();
            VaultPluginApplication.Instance.FrameworkContext.UpdateVaultDocuments();
         }
         return signInRet;
      }

      public override bool IsCommandEnabled(CommandSource source)
      {
         return !VaultPluginApplication.Instance.AppLoginManager.IsSignedIn;
      }

      public override bool IsRefreshNeededAfterCommand
      {
         get
         {
            return VaultPluginApplication.Instance.AppLoginManager.IsSignedIn;
         }
      }

   }
}
