/*
 * Opens the vault client by running the GoToClient command from the vault command manager, and
 * does nothing when that command is not registered. The handler is always enabled, always reports
 * success, and never asks for a refresh.
 */
using Autodesk.DataManagement.Addin.Framework;
using vltEntry = Autodesk.DataManagement.Addin.Vault.Entry;
using vltCmd = Autodesk.DataManagement.Addin.Vault.Command;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
   /// <summary>
   /// Opent the Vault Client
   /// </summary>
   public class GoToVaultCommandHandler : CommandHandler
   {
      public override bool OnCommand(CommandSource source)
      {
         var cmd = vltEntry.CmdManager.Get(vltCmd.Id.GoToClient);
         if (cmd != null)
         {
            cmd.Execute(null);
         }

         return true;
      }

      public override bool IsCommandEnabled(CommandSource source)
      {
         return true;
      }

      public override bool IsRefreshNeededAfterCommand
      {
         get
         {
            return false;
         }
      }

   }
}
