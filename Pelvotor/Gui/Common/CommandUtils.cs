/*
 * Finds commands and popup menus in CommandManager by name and attaches execute and can-execute
 * delegates to the commands it finds.
 */
using System;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Common
{
   public static class CommandUtils
   {
      // Get the command
      public static BaseCommand GetCommand(string leafName, string prefix)
      {
         // A null or empty prefix looks up the leaf name alone; otherwise the two are joined with
         // no separator, so prefix "A." and leaf "Copy" look up "A.Copy".
         if (string.IsNullOrEmpty(prefix))
         {
            return GetCommand(leafName);
         }
         return GetCommand(prefix + leafName);
      }
      public static BaseCommand GetCommand(string fullName)
      {
         // The as cast yields null when no command has that name or the one found is not a
         // BaseCommand.
         BaseCommand cmd = CommandManager.FindCommand(fullName) as BaseCommand;
         return cmd;
      }

      // Set up the ClickHandler and/or UpdateHandler for the command
      public static bool SetUpCommand(string fullname, Delegate clickmethod, Delegate updatemethod)
      {
         return CommandUtils.SetUpCommand(CommandUtils.GetCommand(fullname), clickmethod, updatemethod);
      }
      public static bool SetUpCommand(BaseCommand cmd, Delegate clickmethod, Delegate canexecutemethod)
      {
         // Returns false for a missing command; otherwise true only if at least one delegate was
         // non-null, and a null delegate leaves the existing handler in place.
         if (cmd == null)
            return false;
         bool updated = false;
         if (clickmethod != null)
         {
            cmd.ExecuteHandler = clickmethod;
            updated = true;
         }
         if (canexecutemethod != null)
         {
            cmd.CanExecuteHandler = canexecutemethod;
            updated = true;
         }
         return updated;
      }

      // Get the menu
      public static IPopupMenu GetMenu(string leafName, string prefix)
      {
         if (!string.IsNullOrEmpty(prefix))
         {
            return CommandManager.FindMenu(prefix + leafName);
         }
         else
         {
            return CommandManager.FindMenu(leafName);
         }
      }
      public static IPopupMenu GetMenu(string fullname)
      {
         return CommandManager.FindMenu(fullname);
      }
   }
}
