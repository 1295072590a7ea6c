/*
 * Handles file commands: NWD export and publish, append, merge, opening a URL, closing all files,
 * exit, and the lighting and scene statistics dialogs. Export and publish run in two steps: a
 * PublishDialog collects options, then PromptForNwdFilename asks for a target path. Only when both
 * return true are the options read from the dialog's view model and the document written. Several
 * CanExecute handlers first run an LcOpSecurity feature check and disable the command when it
 * fails.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Roamer;
using Autodesk.Pelvotor.Roamer.UI;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    class FileCommands : NWCommandHandler
    {
        /// <summary>
        /// The owning window; it is used only to exit the application.
        /// </summary>
        MainWindow m_win;

        public FileCommands(MainWindow owner)
        {
            m_win = owner;
        }

        /// <param name="filename">The returned filename</param>
        /// <returns>The result of the dialog along with the chosen filename.</returns>
        private bool? PromptForNwdFilename(string title, out string filename)
        {
            // The filter label comes from a required resource string. AddExtension with DefaultExt
            // appends .nwd when the user omits it, and OverwritePrompt asks before replacing an
            // existing file.
            string nwdType = LcUResource.FindStringRequired("lcodpody_nwd");
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Filter = nwdType + " (*.nwd)|*.nwd";
            dialog.AddExtension = true;
            dialog.DefaultExt = ".nwd";
            dialog.OverwritePrompt = true;
            dialog.Title = title;

            bool? result = dialog.ShowDialog();
            // The filename is copied out whatever the result, so callers use it only when the
            // returned value is true; on cancel it may be empty.
            filename = dialog.FileName;

            return result;
        }

        #region Export Presentation
        public void RoamerGUI_FILE_EXPORT_NWD_CanExecute(ToggleCommand command)
        {
            // Enabled only when the nw_publish feature check passes and a document is loaded.
            command.Enabled = LcOpSecurity.Check("nw_publish") && !Application.MainDocument.IsClear;
        }

        public void RoamerGUI_FILE_EXPORT_NWD_OnExecute(ToggleCommand command)
        {
            // Export uses the same PublishDialog in Export mode; cancelling either the options
            // dialog or the file prompt stops before anything is written.
            PublishDialog dialog = new PublishDialog(PublishDialogMode.Export);
            bool? result = DialogHelper.ShowModal(dialog);
            if(result == true)
            {
                string filename;
                bool? saveResult = PromptForNwdFilename(Autodesk.Pelvotor.Roamer.UI.UIStrings.ExportNWD, out filename);
                if(saveResult == true)
                {
                    // Options are read from the dialog's view model after it closes, so they hold
                    // what the user confirmed.
                    NwdExportOptions nwdOptions = dialog.VM.ExportOptions();
                    Application.ActiveDocument.TryExportToNwd(filename, nwdOptions);
                }
            }
        }
        #endregion Export Presentation

        #region Publish
        public void RoamerGUI_FILE_PUBLISH_CanExecute(ToggleCommand command)
        {
            command.Enabled = LcOpSecurity.Check("nw_publish") && !Application.MainDocument.IsClear;
        }

        public void RoamerGUI_FILE_PUBLISH_OnExecute(ToggleCommand command)
        {
            // Publish follows the export flow but also collects publish properties and calls
            // TryPublishFile instead.
            PublishDialog dialog = new PublishDialog(PublishDialogMode.Publish);
            bool? result = DialogHelper.ShowModal(dialog);
            if(result == true)
            {
                string filename;
                bool? saveResult = PromptForNwdFilename(Autodesk.Pelvotor.Roamer.UI.UIStrings.PublishNWD, out filename);
                if(saveResult == true)
                {
                    NwdExportOptions nwdOptions = dialog.VM.ExportOptions();
                    PublishProperties publishProperties = dialog.VM.PublishProperties();

                    Application.ActiveDocument.TryPublishFile(filename, nwdOptions, publishProperties);
                }
            }
        }
        #endregion Publish

        #region Append
        public void RoamerGUI_FILE_APPEND_CanExecute(ToggleCommand command)
        {
            // Disabled when the file_append_merge check fails; otherwise the command and the
            // append id are passed to Bridge.DoUpdateCmdUI.
            if (!LcOpSecurity.Check("file_append_merge"))
            {
                command.Enabled = false;
            }
            else
            {
                Bridge.DoUpdateCmdUI(Bridge.ECmdId.ecmdFileAppend, command);
            }
        }
        #endregion Append

        #region Merge
        public void RoamerGUI_FILE_MERGE_CanExecute(ToggleCommand command)
        {
            // Same gate as append, with the merge-last id passed to Bridge.
            if (!LcOpSecurity.Check("file_append_merge"))
            {
                command.Enabled = false;
            }
            else
            {
                Bridge.DoUpdateCmdUI(Bridge.ECmdId.ecmdFileMergeLast, command);
            }
        }
        #endregion Merge

        public void RoamerGUI_FILE_OPEN_URL_CanExecute(ToggleCommand command)
        {
            // Note: AllowDownloads_NoWait is a local check only, it doesn't check for the
            // existence of a network connection. The actual download later on will take
            // care of that, and cache locally if successful.
            command.Enabled = LcOpSecurity.Check("url_open") && DarkSkyUI.AllowDownloads_NoWait();
        }

        public void RoamerGUI_FILE_OPEN_URL_OnExecute(ToggleCommand command)
        {
            string url;
            // The URL is opened only when the prompt returns true; a false or null result does
            // nothing.
            if (BasicUI.PromptForOpenURL(out url) == true)
            {
                Bridge.OpenFiles(url);
            }
        }

        public void RoamerGUI_FILE_CLOSE_OnExecute(ToggleCommand command)
        {
            // Closes every open file through Bridge, not just the active one.
            Bridge.DoCmd(Bridge.ECmdId.ecmdFileCloseAll);
        }

        public void RoamerGUI_FILE_CLOSE_CanExecute(ToggleCommand command)
        {
            bool anyFilesOpen = false;
            DocumentInfo docInfo = Application.MainDocument.DocumentInfo;
            // A null DocumentInfo or zero children leaves the command disabled; one or more
            // children enable it.
            if (docInfo != null)
                if (docInfo.Children.Count > 0)
                    anyFilesOpen = true;

            command.Enabled = anyFilesOpen;
        }

        public void RoamerGUI_APP_EXIT_OnExecute(ToggleCommand command)
        {
            // Passes the command as the sender and no event args to the window's exit routine.
            m_win.Exit(command, null);
        }

        #region Environment/Lighting Settings

        public void RoamerGUI_EDIT_LIGHTING_OnExecute(ToggleCommand command)
        {
            FileOptionsDialog dlg = new FileOptionsDialog();
            DialogHelper.ShowModal(dlg);
        }

        public void RoamerGUI_EDIT_LIGHTING_CanExecute(ToggleCommand command)
        {
            // Enabled only when the active document has at least one model; this reads
            // ActiveDocument, not MainDocument.
            command.Enabled = Application.ActiveDocument.Models.Count > 0;
        }

        #endregion Environment/Lighting Settings

        #region Scene Statistics

        public void RoamerGUI_VIEW_SCENE_STATS_OnExecute(ToggleCommand command)
        {
            SceneStatsDialog dlg = new SceneStatsDialog();
            DialogHelper.ShowModal(dlg);
        }

        public void RoamerGUI_VIEW_SCENE_STATS_CanExecute(ToggleCommand command)
        {
            // Always on, as we show an empty dialog if there are no models loaded
            command.Enabled = true;
        }

        #endregion Scene Statistics
    }
}
