/*
 * Footer control for the save/publish window whose buttons cancel, move to the next pane, save, or
 * save locally, each calling back into the host window and the view model it shares with that
 * host. Save first runs ValidateModelPath on the filename held in the view model, and the host
 * exits with OK only if that passes. ValidateModelPath trims the name and rejects invalid
 * characters or a trailing period. If a file with that name exists, it asks whether to overwrite.
 * Otherwise it rejects a name matching an existing folder or exceeding the length limit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// Interaction logic for SavePublishFooter.xaml
    /// </summary>
    public partial class SavePublishFooter : UserControl
    {
        public SavePublishFooter(GluePluginMainWindow host)
        {
            this.InitializeComponent();

            // The footer uses the host's view model object, so its bindings and the checks below
            // read and write the same state the host sees.
            this.DataContext = host.DataContext;
            this.MainWindow = host;
            // The `as` cast gives null when the host's DataContext is of another type; every
            // handler except cancel and save-locally reads this property.
            this.MainWindowContext = this.DataContext as GluePluginMainWindowVM;
        }

        public void CancelButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.MainWindow.Exit(GluePluginMainWindowVM.ExitStatus.Cancel);
        }

        public void NextButton_Clicked(object sender, RoutedEventArgs e)
        {
            // The working project is updated before the pane switch. Only SaveAs and Publish modes
            // move to the SaveAs pane; in any other mode the current pane stays.
            this.MainWindowContext.UpdateWorkingProject();

            if (this.MainWindowContext.WindowMode == GluePluginMainWindowVM.DisplayMode.SaveAs ||
            this.MainWindowContext.WindowMode == GluePluginMainWindowVM.DisplayMode.Publish)
            {
                this.MainWindow.CurrentConfig = GluePluginMainWindow.PaneConfig.SaveAs;
            }
        }

        public void SaveButton_Clicked(object sender, RoutedEventArgs e)
        {
            // A failed check has already shown its own message box. Focus goes back to the save
            // pane so the user can correct the name.
            if (!this.ValidateModelPath())
            {
                this.MainWindow.FocusOnSavePane();
                return;
            }

            this.MainWindow.Exit(GluePluginMainWindowVM.ExitStatus.OK);
        }

        private bool ValidateModelPath()
        {
            // modelInReference is the noun inserted into each message below. SaveAs mode replaces
            // it with the merged-model wording.
            var modelInReference = GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_Model");
            if (this.MainWindowContext.WindowMode == GluePluginMainWindowVM.DisplayMode.SaveAs)
            {
                modelInReference = GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_MergedModel");
            }
            string caption = GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_InvalidFilename_Caption");

            // Remove any leading / trailing spaces
            this.MainWindowContext.SaveAsFilename = this.MainWindowContext.SaveAsFilename.Trim();

            // Check for any invalid characters
            var containsBadChars = System.IO.Path.GetInvalidFileNameChars();
            // IndexOfAny returns -1 when no character matches. For "a/b" it returns 1, so the name
            // is rejected.
            if (this.MainWindowContext.SaveAsFilename.IndexOfAny(containsBadChars) >= 0)
            {
                NWMessageBox.Show(string.Format(
                    GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_InvalidCharacters_Format"),
                    modelInReference),
                    caption, Gui.Interface.DialogButtons.OK, NWMessageBox.Icon.Information);
                return false;
            }
            // Check for any windows special characters
            if (this.MainWindowContext.SaveAsFilename.EndsWith("."))
            {
                NWMessageBox.Show(string.Format(
                    GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_EndsWithStop_Format"),
                    modelInReference),
                    caption, Gui.Interface.DialogButtons.OK, NWMessageBox.Icon.Information);
                return false;
            }

            // Check if file already exists
            var matchingFile = this.MainWindowContext.FindExistingFile(this.MainWindowContext.SaveAsFilename);
            // When a matching file exists, this branch decides the outcome by itself, so the
            // folder and length checks are skipped for it.
            if (matchingFile != null)
            {
                // filename already exists, check if they want to overwrite it
                var openCaption = GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_FilenameExistsWarning_Caption");

                // Only a Yes answer accepts the name. No, or any other result, leaves the save
                // blocked.
                if (NWMessageBox.Show(string.Format(
                    GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_FilenameExistsWarning_Format"),
                    modelInReference),
                    openCaption, Gui.Interface.DialogButtons.YesNo, NWMessageBox.Icon.Warning) == Gui.Interface.NWDialogResult.Yes)
                {
                    // select the existing file
                    matchingFile.IsSelected = true; // This will force update of SelectedItem
                    return true;    // Allow save as to proceed
                }
                else
                {
                    return false;   // Don't allow save as to proceed
                }
            }
            else
            {
                // check that a folder with the same name doesn't exist
                var matchingFolder = this.MainWindowContext.FindExistingFolder(this.MainWindowContext.SaveAsFilename);
                if (matchingFolder != null)
                {
                    NWMessageBox.Show(string.Format(
                        GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_MatchingFolderName_Format"),
                        modelInReference),
                        caption, Gui.Interface.DialogButtons.OK, NWMessageBox.Icon.Information);
                    return false;   // Don't allow save as to proceed.
                }

                // Check if the filename is too long
                if (this.MainWindowContext.SaveAsFilename.Length > this.MainWindowContext.SaveAsFilenameLimit)
                {
                    // The limit is passed as the second format argument so the message can state
                    // it. With a limit of 10, an 11-character name is rejected here.
                    NWMessageBox.Show(string.Format(
                        GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_ExceedsCharLimit_Format"),
                        modelInReference,
                        this.MainWindowContext.SaveAsFilenameLimit),
                        caption, Gui.Interface.DialogButtons.OK, NWMessageBox.Icon.Information);
                    return false;   // Don't allow save as to proceed.
                }
            }

            return true;
        }

        private void SaveLocally_Clicked(object sender, RoutedEventArgs e)
        {
            // Local save exits without running ValidateModelPath, so the filename is not checked
            // on this path.
            this.MainWindow.Exit(GluePluginMainWindowVM.ExitStatus.LocalFileSave);
        }

        /// <summary>
        /// Set once in the constructor and used for pane changes, focus and exit.
        /// </summary>
        private GluePluginMainWindow MainWindow { get; set; }
        private GluePluginMainWindowVM MainWindowContext { get; set; }
    }
}
