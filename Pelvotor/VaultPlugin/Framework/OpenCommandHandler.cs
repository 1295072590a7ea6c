/*
 * Lets the user pick vault files in a selection dialog, downloads them, and opens them in the
 * application. OnCommand first ensures a server connection and builds the dialog settings, adding
 * check-out action buttons only in OPEN mode. It then confirms discarding unsaved edits and runs
 * the Download workflow, with check-out when allowed and chosen. Finally it pulls dependencies
 * from the server and hands the files to OpenFiles. m_command_type, set by this constructor or a
 * subclass constructor, chooses whether files are opened, appended or merged, and whether
 * check-out is offered.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.VaultPlugin.Application;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CurrencyFile = Autodesk.DataManagement.Addin.Framework.Currency.Result;
using VaultEntry = Autodesk.DataManagement.Addin.Vault.Entry;
using NativeFileInfo = System.IO.FileInfo;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
   public class OpenCommandHandler : CommandHandler
   {
      /// <summary>
      /// Joined with the persistence key below to name the preference category, for example
      /// "SelectEntityDlg.Open", which holds the dialog's last browser location.
      /// </summary>
      private const string PERSISTENCE_CATEGORY = "SelectEntityDlg";
      private const string LOCATION_PREF_NAME = "Location";
      private const string SIDEBAR_DROPDOWN_PREF = "SidebarDropDown";

      /// <summary>
      /// Set to OPEN in the constructor; subclasses set their own value, as the merge handler does.
      /// </summary>
      protected CommandType m_command_type;


      private const string PERSISTENCE_KEY = "Open";

      public enum CommandType
      {
         OPEN = 0,
         APPEND,
         MERGE
      }

      public OpenCommandHandler()
      {
         m_command_type = CommandType.OPEN;
      }

      public override bool OnCommand(CommandSource source)
      {
          // Read before any dialog opens, so only the Shift state at command start decides whether
          // revisions are supported.
          bool shiftHeld = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;

         //if user not sign in, sign in.
            if (!Autodesk.DataManagement.Addin.Framework.Entry.ActiveDataController.IsConnected && !VaultPluginApplication.Instance.AppLoginManager.OnSignIn())
            {
                // Sign-in is attempted only when not connected; a failed or cancelled sign-in ends
                // the command.
                return false;
            }

         //setting file selection dialog
         SelectVaultFileService.SelectFileSettings settings = new SelectVaultFileService.SelectFileSettings();
         settings.ActionButtonNavigatesContainers = true;
         // Starts true only in OPEN mode; in APPEND and MERGE modes no check-out buttons are added
         // and it stays false, so files are only downloaded.
         bool checkout_enabled = m_command_type == CommandType.OPEN;
         if (m_command_type == CommandType.OPEN)
         {
            System.Collections.Generic.List<SelectVaultFileService.SelectFileSettings.ActionButtonOption> actions = new System.Collections.Generic.List<SelectVaultFileService.SelectFileSettings.ActionButtonOption>();

            // This button carries the Check_Out_View action and is always enabled.
            SelectVaultFileService.SelectFileSettings.ActionButtonOption useOption = new SelectVaultFileService.SelectFileSettings.ActionButtonOption(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("VaultPlugin_SeletFileActionButton2"), SelectVaultFileService.SelectFileOptions.Actions.Check_Out_View)
            {
               IsEnabled = (select_file_option, select_file_result) => { return true; }
            };

            // This button, made the default below, carries the Check_Out action.
            SelectVaultFileService.SelectFileSettings.ActionButtonOption viewOption = new SelectVaultFileService.SelectFileSettings.ActionButtonOption(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("VaultPlugin_SeletFileActionButton1"), SelectVaultFileService.SelectFileOptions.Actions.Check_Out)
            {
               IsEnabled = (select_file_option, select_file_result) =>
               {
                  // Check-out is offered only when every selected file is a Pelvotor native file
                  // that is not already checked out. The flag is shared with the code below.
                  checkout_enabled = true;
                  // For example, selecting a.nwd and b.dwg turns the flag off at b.dwg, and so
                  // does a .nwd that is already checked out.
                  foreach (var file in select_file_result.FileList.Item1)
                  {
                     var lfs = VaultWrapper.GetLocalFileStatus(file.FullPathName);
                     var fileInfo = lfs as DataManagement.Addin.Vault.FileInfo;
                     if ((fileInfo != null && fileInfo.Vault.CheckedOut)
                      || (string.Compare(System.IO.Path.GetExtension(file.Name), ".NWC", true) != 0
                      && string.Compare(System.IO.Path.GetExtension(file.Name), ".NWD", true) != 0
                      && string.Compare(System.IO.Path.GetExtension(file.Name), ".NWF", true) != 0))
                      {
                        checkout_enabled = false;
                        break;
                     }
                  }
                  // The value left after the dialog's last evaluation is the one the download step
                  // reads.
                  return checkout_enabled;
               }
            };

            actions.Add(viewOption);
            actions.Add(useOption);
            settings.ActionButtonOptions = actions;
            settings.DefaultActionButton = viewOption;
         }

         List<Autodesk.DataManagement.Addin.Framework.Configuration.FileType> supportedFormats = new List<Autodesk.DataManagement.Addin.Framework.Configuration.FileType>();
         var allSupportedFormats = VaultUtils.AllSupportedFormats;
         foreach (var fileFormat in VaultUtils.AllSupportedFormats)
         {
            // Each supported format becomes one dialog filter built from its description and
            // extension filters.
            var filetype = new Autodesk.DataManagement.Addin.Framework.Configuration.FileType(fileFormat.Description, fileFormat.Fileters);
            supportedFormats.Add(filetype);
         }
         settings.FileTypeFilters = supportedFormats;



         settings.ActionButtonText = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("VaultPlugin_SelectFileActionButtonText");
         // Several files may be chosen; OpenFiles later opens the first and appends or merges the
         // rest, depending on the mode.
         settings.AllowMultiSelect = true;
         settings.IsItemSelectable = true;
         settings.DialogCaption = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("VaultPlugin_SelectVaultFile");
         settings.PersistenceKey = PERSISTENCE_KEY;


         var selectFileOptions = new SelectVaultFileService.SelectFileOptions();
         // Only latest versions are offered, without favouring released ones.
         selectFileOptions.IsLatest = true;
         selectFileOptions.ReleasedBiased = false;

         var service = new SelectVaultFileService(null, selectFileOptions, settings);

         service.SupportedFileTypes = supportedFormats;

         // An empty string is used when no location has been saved yet.
         service.Settings.InitialBrowserLocation = service.SystemOptions.Preferences.Get(PERSISTENCE_CATEGORY + "." + settings.PersistenceKey, LOCATION_PREF_NAME, string.Empty);

         // This global vault option stays set after the command ends.
         VaultEntry.Options.SupportRevision = shiftHeld;

         // False means the dialog was cancelled and nothing has been downloaded.
         if (!service.Select())
            return false;

         // Checked after selection but before download, so declining leaves the current document
         // and local files untouched.
         if (Autodesk.Pelvotor.Api.Application.ActiveDocument.IsModified && !Options.PromptDialog(string.Empty, string.Format(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("VaultPlugin_ContinueWithUnSaveEdits"), Autodesk.Pelvotor.Api.Application.ActiveDocument.FileName)))
         {
             return false;
         }

         var selectResult = service.Result;

         if (selectResult != null && selectResult.FileList != null)
         {
            DataManagement.Addin.Framework.Currency.Workflow download = new Autodesk.DataManagement.Addin.Workflow.Download();
            var listfiles = selectResult.FileList.Item1;
            var listremoteFileVersions = selectResult.FileList.Item2;

            // A second extension check on the final selection; it does not repeat the checked-out
            // test done in the button callback.
            if (checkout_enabled)
            {
               foreach (var file in listfiles)
               {
                  if (string.Compare(System.IO.Path.GetExtension(file.Name), ".NWC", true) != 0
                      && string.Compare(System.IO.Path.GetExtension(file.Name), ".NWD", true) != 0
                      && string.Compare(System.IO.Path.GetExtension(file.Name), ".NWF", true) != 0)
                  {
                     checkout_enabled = false;
                     break;
                  }
               }

            }
            // Check_Out is requested only when the flag holds and the user chose the Check_Out
            // button; choosing the Check_Out_View button gives Actions.None, a plain download.
            var dataProvider = new DownloadDataProvider()
            {
               FileList = selectResult.FileList,
               Options = new Autodesk.DataManagement.Addin.Workflow.DownloadOptions()
               {
                  Action = checkout_enabled && service.Result.Options.Action == SelectVaultFileService.SelectFileOptions.Actions.Check_Out ? DownloadOptions.Actions.Check_Out : DownloadOptions.Actions.None,
                  IsLatest = true
               }
            };
            download.DataProvider = dataProvider;

            // Starts as Canceled, so a result that is never assigned is treated as cancelled.
            var result = new Autodesk.DataManagement.Addin.Framework.Currency.Result(Autodesk.DataManagement.Addin.Framework.Currency.ExitCode.Canceled, null);
            try
            {
               result = download.Execute(null);
            }
            catch (System.NullReferenceException)
            {
               // A null reference raised inside the workflow is treated as a failed download.
               return false;
            }

            // Only Failure and Canceled stop here; every other exit code continues to the
            // dependency update and opening.
            if (result.Code == Autodesk.DataManagement.Addin.Framework.Currency.ExitCode.Failure || result.Code == Autodesk.DataManagement.Addin.Framework.Currency.ExitCode.Canceled)
            {
               return false;
            }

            //download all the reference on the vault, for those non-exsiting is local
            VaultUtils.UpdateDocumentDependenciesFromVaultServer(selectResult.FileList.Item1);

            return OpenFiles(selectResult.FileList.Item1);
         }
         return false;
      }

      /// <summary>
      /// For example, in OPEN mode with a, b and c, a is opened, the mode switches to APPEND, and b
      /// and c are appended together, with the append result returned. In APPEND or MERGE mode
      /// every file goes into one list. The result of TryOpenFile is not checked.
      /// </summary>
      private bool OpenFiles(IList<IFile> vda_file_list)
      {
         List<string> listFiles = new List<string>();

         CommandType cmd_type = m_command_type;
         bool isFileOpened = false;

         foreach (IFile vda_file in vda_file_list)
         {
            var full_path = vda_file.FullPathName;

            if (cmd_type == CommandType.OPEN && !isFileOpened)
            {
               Autodesk.Pelvotor.Api.Application.MainDocument.TryOpenFile(full_path);
               isFileOpened = true;
               cmd_type = CommandType.APPEND;
            }
            else
            {
               listFiles.Add(full_path);
            }

         }

         if (cmd_type == CommandType.APPEND)
         {
            // Reached with an empty list when OPEN mode was given a single file.
            return Autodesk.Pelvotor.Api.Application.MainDocument.TryAppendFiles(listFiles);
         }
         else if (cmd_type == CommandType.MERGE)
         {
            return Autodesk.Pelvotor.Api.Application.MainDocument.TryMergeFiles(listFiles);
         }

         // Reached only in OPEN mode with no files, as every other path returns above.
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
