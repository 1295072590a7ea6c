/*
 * Hosts a dialog built from four row containers (header, info, body, footer) whose content is
 * swapped to suit the view model's window mode. The constructor waits until the view model reports
 * Initialized, either at once or through InitializedChanged, and then ConfigureWindow picks a
 * starting pane. SetActivePane empties all four rows and builds the controls for one PaneConfig.
 * Each control receives this window, so it can share its DataContext and move to another pane
 * through CurrentConfig. While this window is active the host's progress display is hidden, it is
 * shown again on closing, and Exit turns an exit status into DialogResult and the view model's
 * Result.
 */
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Windows;
using Pelvotor.Glue.Rest;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Interaction logic for GluePluginMainWindow.xaml
    /// </summary>
    public partial class GluePluginMainWindow : Window
    {
        /// <summary>
        /// The layouts SetActivePane can build; child controls also assign these values to
        /// CurrentConfig to move between panes.
        /// </summary>
        public enum PaneConfig
        {
            OpenProject,
            OpenModels,
            AppendModels,
            SaveAs
        }
        /// <summary>
        /// Caller's preferred pane for the Open display mode, read only by ConfigureWindow; null
        /// means the pane is chosen from the view model's selected and loaded model state.
        /// </summary>
        private       PaneConfig? OpenModeHint = null;
        /// <summary>
        /// Starts as OpenProject before any pane is built, so until ConfigureWindow runs
        /// CurrentConfig reports OpenProject, and assigning OpenProject then builds nothing.
        /// </summary>
        private       PaneConfig  m_current_mode = PaneConfig.OpenProject;

        /// <summary>
        /// True while this window owes a ShowProgress call; it keeps HideProgress to one call
        /// however often Activated fires, and ShowProgress to one call on closing.
        /// </summary>
        bool m_hidden_progress = false;

        public GluePluginMainWindow(GluePluginMainWindowVM context, PaneConfig? openModeHint)
        {
            // Must run before ConfigureWindow can be reached, because the named row containers it
            // fills only exist after the XAML is loaded.
            this.InitializeComponent();

            // The same view model is bound here and kept in MainWindowContext; every child control
            // copies this DataContext from the window.
            this.DataContext = context;
            MainWindowContext = context;

            OpenModeHint = openModeHint;

            // An uninitialized view model would leave the pane choice without its model and
            // project state, so building is deferred until InitializedChanged reports it ready.
            if (MainWindowContext.Initialized)
            {
                ConfigureWindow();
            }
            else
            {
                MainWindowContext.InitializedChanged += MainWindowContext_InitializedChanged;
            }
            // Activated and Closing are paired so that the progress display hidden on activation
            // is restored when the window closes.
            Activated += GluePluginMainWindow_Activated;
            Closing += GluePluginMainWindow_Closing;
        }

        /// <summary>
        /// Restores the progress display only if this window hid it, and clears the flag so a
        /// second Closing does not show it again.
        /// </summary>
        private void GluePluginMainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if (m_hidden_progress) {
                Bridge.ShowProgress();
                m_hidden_progress = false;
            }
        }

        private void GluePluginMainWindow_Activated(object sender, EventArgs e) {
            // Main Glue dialog is now top of Z-order. The standard Pelvotor
            // progress dialog appears behind it, which is confusing. Hide that
            // for the duration that this Glue window is active, then bring it
            // back when this dialog closes
            if (! m_hidden_progress) {
                Bridge.HideProgress();
                m_hidden_progress = true;
            }
        }


        /// <summary>
        /// Same as the main constructor with no hint, so the Open mode picks its pane from the
        /// model state alone.
        /// </summary>
        public GluePluginMainWindow(GluePluginMainWindowVM context) : this(context, null)
        {

        }

        /// <summary>
        /// Notifications that still report not initialized are ignored; the handler unsubscribes
        /// itself before configuring, so ConfigureWindow runs only once through this route.
        /// </summary>
        private void MainWindowContext_InitializedChanged(object sender, EventArgs e)
        {
            if (MainWindowContext.Initialized)
            {
                MainWindowContext.InitializedChanged -= MainWindowContext_InitializedChanged;
                ConfigureWindow();
            }
        }

        private void ConfigureWindow()
        {
            // Maps the display mode to a starting pane; a mode with no case here builds nothing,
            // leaving all four rows empty.
            var mode = MainWindowContext.WindowMode;
            switch (mode)
            {
                case GluePluginMainWindowVM.DisplayMode.Open:
                    {
                        PaneConfig configToLoad = PaneConfig.OpenProject;
                        // Examples: with no hint and models loaded this gives OpenModels. A hint
                        // of OpenModels while ActiveProject is null stays on OpenProject, and a
                        // hint of any other pane also gives OpenProject.
                        if (! OpenModeHint.HasValue)
                        {
                            if (MainWindowContext.HasSelectedModels ||
                                MainWindowContext.HasLoadedModels)
                            {
                                configToLoad = PaneConfig.OpenModels;
                            }
                        } 
                        else if (OpenModeHint.Value == PaneConfig.OpenModels && MainWindowContext.ActiveProject != null)
                        {
                            configToLoad = PaneConfig.OpenModels;
                        }
                        SetActivePane(configToLoad);
                    }
                    break;
                case GluePluginMainWindowVM.DisplayMode.AppendOrMerge:
                    {
                        PaneConfig configToLoad = PaneConfig.AppendModels;
                        // Appending needs models already loaded; without them the user is sent to
                        // project selection first.
                        if (! MainWindowContext.HasLoadedModels)
                        {
                            configToLoad = PaneConfig.OpenProject;
                        }
                        SetActivePane(configToLoad);
                    }
                    break;
                case GluePluginMainWindowVM.DisplayMode.SaveAs:
                    SetActivePane(PaneConfig.SaveAs);
                    break;
                case GluePluginMainWindowVM.DisplayMode.Publish:
                    // Publish starts at project selection; since its mode is neither Open nor
                    // AppendOrMerge, that pane gets the SavePublishFooter.
                    SetActivePane(PaneConfig.OpenProject);
                    break;
            }
        }

        /// <summary>
        /// Remove dialog components
        /// </summary>
        public void ClearUI()
        {
            // Clean up Save As panel first
            if (SaveContentPane!= null)
            {
                // Dropping the reference makes FocusOnSavePane do nothing until a SaveAs pane is
                // built again.
                SaveContentPane = null;
            }
            // SetActivePane relies on this clearing so that each row holds only the controls of
            // the pane being built.
            HeaderRowContent.Children.Clear();
            InfoRowContent.Children.Clear();
            BodyRowContent.Children.Clear();
            FooterRowContent.Children.Clear();

        }

        /// <summary>
        /// Populate the dialogue
        /// </summary>
        /// <param name="pane">The pane to display</param>
        private void SetActivePane(PaneConfig pane)
        {
            // Remove any existing content first
            ClearUI();

            // Each case adds one control to each row it uses, sets which footer button is visible,
            // and ends with a refresh request on the view model.
            switch (pane)
            {
                case PaneConfig.OpenProject:
                    HeaderRowContent.Children.Add(new ProjectSelectionHeader(this));
                    InfoRowContent.Children.Add(new ProjectSelectionInfoBar(this));
                    var projectContentPane = new ProjectSelectionPane(this);
                    BodyRowContent.Children.Add(projectContentPane);
                    // Project selection is never the last step. The footer shows Next in place of
                    // Open (Open and AppendOrMerge modes) or in place of Save (other modes).
                    if (MainWindowContext.WindowMode == GluePluginMainWindowVM.DisplayMode.Open ||
                        MainWindowContext.WindowMode == GluePluginMainWindowVM.DisplayMode.AppendOrMerge)
                    {
                        var footer = new OpenAppendFooter(this);
                        FooterRowContent.Children.Add(footer);
                        footer.OpenButton.Visibility = Visibility.Collapsed;
                        footer.NextButton.Visibility = Visibility.Visible;
                    } 
                    else
                    {
                        var footer = new SavePublishFooter(this);
                        FooterRowContent.Children.Add(footer);
                        footer.SaveButton.Visibility = Visibility.Collapsed;
                        footer.NextButton.Visibility = Visibility.Visible;
                    }
                    // The account and project lists are requested again every time this pane is
                    // built.
                    MainWindowContext.RequestAccountsAndProjectsRefresh();
                    break;
                case PaneConfig.OpenModels:
                    HeaderRowContent.Children.Add(new ModelSelectionHeader(this));
                    InfoRowContent.Children.Add(new ModelSelectionInfoBar(this));
                    var openContentPane = new ModelSelectionPane(this);
                    BodyRowContent.Children.Add(openContentPane);
                    // Each "all" toggle is unchecked only when models are selected and the view
                    // model holds a current folder for that tab; otherwise its XAML state is kept.
                    if (MainWindowContext.HasSelectedModels)
                    {
                        if (MainWindowContext.CurrentModelsFolder != null)
                        {
                            openContentPane.AllModelsButton.IsChecked = false;
                        }
                        if (MainWindowContext.CurrentMergedModelsFolder != null)
                        {
                            openContentPane.AllMergedModelsButton.IsChecked = false;
                        }
                    }
                    var openFooter = new OpenAppendFooter(this);
                    FooterRowContent.Children.Add(openFooter);
                    // Model selection is the final step of opening, so the footer offers Open in
                    // place of Next.
                    openFooter.NextButton.Visibility = Visibility.Collapsed;
                    openFooter.OpenButton.Visibility = Visibility.Visible;

                    MainWindowContext.RequestProjectContentsRefresh();
                    break;
                case PaneConfig.AppendModels:
                    {
                        var hdr = new ModelSelectionHeader(this);
                        HeaderRowContent.Children.Add(hdr);
                        InfoRowContent.Children.Add(new ModelSelectionInfoBar(this));
                        var appendContentPane = new ModelSelectionPane(this);
                        BodyRowContent.Children.Add(appendContentPane);

                        // With models loaded, the user cannot go back to projects or use the
                        // merged models tab, and MergedModelsTabActive is forced false. Without
                        // loaded models, which CurrentConfig can still request, the merged tab is
                        // made active.
                        if (MainWindowContext.HasLoadedModels)
                        {
                            hdr.ProjectsButton.Visibility = Visibility.Hidden;
                            appendContentPane.MergedModelsTab.Visibility = Visibility.Collapsed;
                            MainWindowContext.MergedModelsTabActive = false;

                            if (MainWindowContext.CurrentModelsFolder != null)
                            {
                                appendContentPane.AllModelsButton.IsChecked = false;
                            }
                        } 
                        else
                        {
                            MainWindowContext.MergedModelsTabActive = true;
                            if (MainWindowContext.CurrentMergedModelsFolder != null)
                            {
                                appendContentPane.AllMergedModelsButton.IsChecked = false;
                            }

                        }

                        var appendFooter = new OpenAppendFooter(this);
                        FooterRowContent.Children.Add(appendFooter);
                        appendFooter.NextButton.Visibility = Visibility.Collapsed;
                        appendFooter.OpenButton.Visibility = Visibility.Visible;
                        // The same footer is reused for appending, so only its Open button label
                        // is changed, through a localisation key.
                        appendFooter.OpenButton.Content = GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_OpenAppendFooter_AppendButton", "Append*");

                        MainWindowContext.RequestProjectContentsRefresh();
                        break;
                    }
                case PaneConfig.SaveAs:
                    {
                        var hdr = new ModelSelectionHeader(this);
                        HeaderRowContent.Children.Add(hdr);
                        // Only the Publish mode keeps the button that returns to project selection
                        // from this pane.
                        if (MainWindowContext.WindowMode != GluePluginMainWindowVM.DisplayMode.Publish)
                        {
                            hdr.ProjectsButton.Visibility = Visibility.Hidden;
                        }
                        InfoRowContent.Children.Add(new SaveAsInfoBar(this));
                        // Kept in a property so FocusOnSavePane can reach the pane after it is
                        // built.
                        SaveContentPane = new SaveAsPane(this);
                        BodyRowContent.Children.Add(SaveContentPane);
                        var saveFooter = new SavePublishFooter(this);
                        FooterRowContent.Children.Add(saveFooter);
                        saveFooter.NextButton.Visibility = Visibility.Collapsed;
                        saveFooter.SaveButton.Visibility = Visibility.Visible;

                        if (MainWindowContext.WindowMode == GluePluginMainWindowVM.DisplayMode.Publish)
                        {
                            saveFooter.SaveButton.Content = GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_SavePublishFooter_PublishButton", "Publish*");
                        }

                        MainWindowContext.RequestProjectContentsRefresh();
                        break;
                    }
            }

            // Recorded after the rows are built, so CurrentConfig reports the pane now shown.
            m_current_mode = pane;
        }

        /// <summary>
        /// The setter rebuilds only on a change, so assigning the current pane again neither
        /// rebuilds it nor repeats its refresh request.
        /// </summary>
        public PaneConfig CurrentConfig
        {
            get => m_current_mode;
            set
            {
                if (m_current_mode != value)
                {
                    SetActivePane(value);
                }
            }
        }

        /// <summary>
        /// Has an effect only while the SaveAs pane is built; on other panes SaveContentPane is
        /// null.
        /// </summary>
        internal void FocusOnSavePane()
        {
            // If we've been asked to check out a full model, then this dialog is in Save As mode
            // and wants to force editing the filename to replace the default value with the checkout destination
            if (SaveContentPane != null)
            {
                SaveContentPane.FocusOnFilename();
            }
        }

        private void CancelInitializationButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling while the view model is still initializing ends the dialog with the
            // Cancel status.
            Exit(GluePluginMainWindowVM.ExitStatus.Cancel);
        }

        /// <summary>
        /// Only OK gives DialogResult true. Every other listed status, and any status not listed,
        /// leaves it false, so callers tell Cancel from, say, LocalFileOpen through
        /// MainWindowContext.Result.
        /// </summary>
        public void Exit(GluePluginMainWindowVM.ExitStatus exitStatus)
        {
            bool success = false;
            switch (exitStatus)
            {
                case GluePluginMainWindowVM.ExitStatus.OK:
                    success = true;
                    break;
                case GluePluginMainWindowVM.ExitStatus.Cancel:
                case GluePluginMainWindowVM.ExitStatus.LocalFileNew:
                case GluePluginMainWindowVM.ExitStatus.LocalFileOpen:
                case GluePluginMainWindowVM.ExitStatus.LocalFileSave:
                case GluePluginMainWindowVM.ExitStatus.LocalFilePublish:
                    success = false;
                    break;
            }

            // Setting DialogResult in WPF requires the window to have been opened with ShowDialog.
            DialogResult = success;
            MainWindowContext.Result = exitStatus;

            Close();
        }

        /// <summary>
        /// Set once in the constructor; the child panes hold their own reference, taken from this
        /// window's DataContext.
        /// </summary>
        private GluePluginMainWindowVM MainWindowContext { get; set; }
        private SaveAsPane SaveContentPane { get; set; }
    }
}
