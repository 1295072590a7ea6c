using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Common.View;

using Microsoft.Win32;

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

using Forms = System.Windows.Forms;
using SizeChangedEventArgs = System.Windows.SizeChangedEventArgs;


namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    /// <summary>
    /// Single editing interface for all application options
    /// </summary>
    public partial class OptionsEditor : OKCancelDialog, IComponentConnector, IStyleConnector
    {
        
        #region Commands

        /// <summary>
        /// The command to reset a selected option with default values
        /// </summary>
        public static readonly RoutedCommand ResetCommand = new RoutedCommand("Reset", typeof(OptionsEditor));

        /// <summary>
        /// The command to import complete set of application options
        /// </summary>
        public static readonly RoutedCommand ImportCommand = new RoutedCommand("Import", typeof(OptionsEditor));

        /// <summary>
        /// The command to export complete set of application options to a local file
        /// </summary>
        public static readonly RoutedCommand ExportCommand = new RoutedCommand("Export", typeof(OptionsEditor));

        // Option Data Item Browse Commands

        /// <summary>
        /// Open a "File Select" dialog to choose a filename for a file-type option data item
        /// </summary>
        public static readonly RoutedCommand OpenFilenameCommand = new RoutedCommand("OpenFilename", typeof(OptionsEditor));

        /// <summary>
        /// Open a "Filename to Save" dialog to choose a filename for a file-type option data item
        /// </summary>
        public static readonly RoutedCommand SaveFilenameCommand = new RoutedCommand("SaveFilename", typeof(OptionsEditor));

        /// <summary>
        /// Open a "Folder Select" dialog to choose a folder for a directory-type option data item
        /// </summary>
        public static readonly RoutedCommand OpenDirectoryCommand = new RoutedCommand("OpenDirectory", typeof(OptionsEditor));
        #endregion

        #region Interface

        /// <summary>
        /// The currently selected branch path in the editor tree.
        /// </summary>
        public string CurrentPath { get { return m_vm.SelectedItem?.OptionPath; } }

        /// <summary>
        /// Flag indicating that the user has clicked the OK button.
        /// </summary>
        public bool WasOK { get; private set; }

        /// <summary>
        /// Create a new option editor
        /// </summary>
        /// <param name="path">
        /// Path to the option set to select in the tree. Set this to an empty string or a null value to show the root node as
        /// the first selected item on the data panel.
        /// </param>
        /// <param name="flags">How the editor should be presented</param>
        public static OptionsEditor Create(string path, EditFlags flags)
        {
            var profile = LcUOptionSetProfile.ePROFILE_NORMAL;

            if ( flags.HasFlag(EditFlags.eADVANCED_OPTIONS) )
            {
                profile = LcUOptionSetProfile.ePROFILE_HIDDEN;
            }

            var vm = new OptionsEditorVM(path, profile);

            // if the tree is to be suppressed and the current path has option data, just show the data panel
            if ( flags.HasFlag(EditFlags.eNO_TREE) && vm.SelectedItem != null && vm.SelectedItem.Data.Any() )
            {
                vm.WithTree = false;
            }

            // Ignoring locks lets the editor change options that are otherwise locked.
            if ( (flags & EditFlags.eIGNORE_LOCKS) != 0 )
            {
                vm.Root.EditLocks = true;
            }

            return new OptionsEditor(vm);
        }

        /// <summary>
        /// Create a new option editor showing the complete option set hierarchy
        /// </summary>
        public OptionsEditor() : this ( new OptionsEditorVM(null, LcUOptionSetProfile.ePROFILE_NORMAL) )
        {
        }
        
        #endregion
        #region Constructor

        private OptionsEditor(OptionsEditorVM vm)
        {
            m_vm = vm;
            DataContext = m_vm;

            // The data context is set before the components are initialized so that bindings
            // resolve against the view model from the start.
            InitializeComponent();

            Loaded += OptionsEditor_Loaded;
            Closing += OptionsEditor_Closing;

            // hide the tree column if there's only a single destination
            if (!m_vm.WithTree)
            {
                u_tree_column.Width = GridLength.Auto;
                // With the tree hidden, the title names the single page being edited; this relies
                // on SelectedItem being non-null, which Create checks before setting WithTree to
                // false.
                Title = Title += " - " + m_vm.SelectedItem.DisplayName;
            }

            u_tree.SelectedItemChanged += (s, e) => { m_vm.SelectedItem = u_tree.SelectedItem as OptionsTreeVM; };

            // initialize the custom template selector infrastructure
            (Resources["customGroupTemplates"] as Options.UI.CustomTemplateSelector).Init(this, true);
            (Resources["customDataTemplates"] as Options.UI.CustomTemplateSelector).Init(this, false);

            CommandBindings.Add(new CommandBinding(ResetCommand, ResetOptions, CanResetOptions));
            CommandBindings.Add(new CommandBinding(ImportCommand, ImportOptions));
            CommandBindings.Add(new CommandBinding(ExportCommand, ExportOptions));
            CommandBindings.Add(new CommandBinding(OpenFilenameCommand, OpenFilename));
            CommandBindings.Add(new CommandBinding(SaveFilenameCommand, SaveFilename));
            CommandBindings.Add(new CommandBinding(OpenDirectoryCommand, OpenDirectory));
        }

        void OptionsEditor_Loaded(object sender, RoutedEventArgs e)
        {
            u_search.SetFocused();
        }

        void OptionsEditor_Closing(object sender, CancelEventArgs e)
        {
            // only check for OK closures, not cancels
            if (WasOK)
            {
                // if warnings are shown and the user cancels, cancel the close event
                e.Cancel = !m_vm.Root.ShowWarnings();
            }
        }

        protected override void OnOK()
        {
            base.OnOK();

            // WasOK is set after the base handler, and the closing handler reads it to decide
            // whether to show warnings.
            WasOK = true;
        }

        protected override void OnCancel()
        {
            base.OnCancel();

            WasOK = false;
            // Cancelling writes the original values back into the live option sets, because edits
            // are applied to them as they are made.
            m_vm.Revert();
        }

        #endregion
        #region Command Handlers

        private void CanResetOptions( object sender, CanExecuteRoutedEventArgs e )
        {
            // Reset is offered only when the selected node has its own option data.
            e.CanExecute = m_vm.SelectedItem != null && m_vm.SelectedItem.Data.Any();
            e.Handled = true;
        }

        private void ResetOptions(object sender, ExecutedRoutedEventArgs e)
        {
            var res = NWMessageBox.Show
            (
                Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGui_OptionsDefaultsWarning"),
                "",
                 DialogButtons.YesNo, NWMessageBox.Icon.Question
            );

            if (res == NWDialogResult.Yes) 
                m_vm.SelectedItem.Reset();

            e.Handled = true;
        }

        private void ImportOptions ( object sender, ExecutedRoutedEventArgs e )
        {
            LcUOptionSet options = null;

            var dialog = new OpenFileDialog();
            dialog.Filter = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGui_OptionsXMLFilter");

            // show the dialog for the user to select a file to load
            if (dialog.ShowDialog(this) == true)
            {
                var filename = dialog.FileName;
                // LoadXMLOptions returns null on failure; the user is then told and the live
                // options are left unchanged.
                options = LcOpRegistry.LoadXMLOptions(filename);

                if (options == null)
                {
                    NWMessageBox.Show(string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGui_OptionsFailLoadConfig{0}"), filename));
                }
            }

            // only bother changing anything if there was a successful set to load
            if (options != null)
            {
                // set imported options into the root of the live option sets
                using (var _ = new LcUOptionLock())
                {
                    LcUOption.GetRoot(_).SetValues(options);
                }

                // reload the editor's copy of the values
                m_vm.Root.Reload();
            }
        }

        private void ExportOptions ( object sender, ExecutedRoutedEventArgs e )
        {
            var win = new Options.UI.OptionsExport { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            var vm = new Options.UI.OptionsExportRootVM();
            vm.Profile = m_vm.Root.Profile;

            win.DataContext = vm;
            win.ShowDialog();
        }

        private void OpenFilename ( object sender, ExecutedRoutedEventArgs e )
        {
            var data = e.Parameter as Options.UI.OptionDataVM;
            if (data == null)
                return;

            var dialog = new OpenFileDialog { FileName = data.Data as string, Multiselect = false };

            if (dialog.ShowDialog(this) == true)
            {
                data.Data = dialog.FileName;
            }
        }

        private void SaveFilename ( object sender, ExecutedRoutedEventArgs e )
        {
            var data = e.Parameter as Options.UI.OptionDataVM;
            if (data == null)
                return;

            var dialog = new SaveFileDialog { FileName = data.Data as string };

            if (dialog.ShowDialog(this) == true)
            {
                data.Data = dialog.FileName;
            }
        }

        private void OpenDirectory ( object sender, ExecutedRoutedEventArgs e )
        {
            var data = e.Parameter as Options.UI.OptionDataVM;
            if (data == null)
                return;

            var dialog = new Forms.FolderBrowserDialog { SelectedPath = data.Data as string, ShowNewFolderButton = true };

            if (dialog.ShowDialog(this) == Forms.DialogResult.OK)
            {
                data.Data = dialog.SelectedPath;
            }
        }

        #endregion
        #region DataTemplate Glue
        
        private void LaunchCustom(object sender, RoutedEventArgs e)
        {
            var elem = sender as FrameworkElement;
            if (elem == null)
                return;

            var list = elem.DataContext as Options.UI.OptionsListVM;
            if (list == null) 
                return;

            list.ExecuteCustom();
        }
        
        private void KeyTemplate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var elem = sender as FrameworkElement;
            if (elem == null)
                return;

            var data = elem.DataContext as Options.UI.OptionDataVM;
            if (data == null)
                return;
            
            // A key template stores the virtual key code; when Alt is held WPF reports Key.System
            // and the real key is in SystemKey.
            var key = KeyInterop.VirtualKeyFromKey(e.Key);
            if (e.Key == Key.System)
            {
                key = KeyInterop.VirtualKeyFromKey(e.SystemKey);
            }

            data.Data = key;

            // The key press is marked handled so it only sets the option and is not typed into the
            // text box.
            e.Handled = true;
        }
        
        private void ItemsPanelSize(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
            {
                m_vm.PanelWidth = e.NewSize.Width;
            }
        }

        /// <summary>
        /// Each data label reports its measured width when loaded so all labels on the page can
        /// share one column width.
        /// </summary>
        void CalcLabelSize(object sender, EventArgs e)
        {
            var elem = sender as UIElement;
            m_vm.ReportLabelWidth(elem.DesiredSize.Width);
        }

        #endregion
        #region Implementation

        private OptionsEditorVM m_vm;

        #endregion
    }
}
