/*
 * Save-as pane that feeds the chosen folder and the typed filename into the main window's view
 * model. On load it scrolls the folder tree to the current save folder, but only when the selected
 * project is the active one and a save folder exists. The first text change puts focus in the
 * filename box with its text selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// Interaction logic for SaveAsPane.xaml
    /// </summary>
    public partial class SaveAsPane : UserControl
    {
        /// <summary>
        /// True until the first TextChanged, so focus and select-all happen only on that first
        /// change.
        /// </summary>
        bool m_filename_initialising = true;
        
        public SaveAsPane(GluePluginMainWindow host)
        {
            InitializeComponent();

            this.DataContext = host.DataContext;
            this.MainWindow = host;
            this.MainWindowContext = this.DataContext as GluePluginMainWindowVM;

            this.Loaded += SaveAsPane_Loaded;
        }

        private void SaveAsPane_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.MainWindowContext.SelectedProject == this.MainWindowContext.ActiveProject && this.MainWindowContext.CurrentSaveFolder != null)
            {
                ViewHelper.FolderTree_ScrollFolderIntoView(SaveAsFolderTree, this.MainWindowContext.CurrentSaveFolder);
            }
        }

        private void SaveAsFolderTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A selection that is not a folder, or a cleared selection, sets CurrentSaveFolder to
            // null through the as cast.
            MainWindowContext.CurrentSaveFolder = SaveAsFolderTree.SelectedItem as FolderVM;
        }

        private void FilenameTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var invalid_chars = Path.GetInvalidFileNameChars();
            // Any invalid character drops the whole input chunk by marking the event handled, so
            // none of its text reaches the box.
            if (e.Text.IndexOfAny(invalid_chars) >= 0)
            {
                e.Handled = true;
            }
        }

        private void FilenameTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            MainWindowContext.SaveAsFilename = FilenameTextBox.Text;

            // The flag is cleared after focusing, so later edits update only the view model and
            // never reselect the text.
            if (m_filename_initialising)
            {
                FocusOnFilename();
                m_filename_initialising = false;
            }
        }

        internal void FocusOnFilename()
        {
            FilenameTextBox.Focus();
            FilenameTextBox.SelectAll();
        }
        private GluePluginMainWindow MainWindow { get; set; }
        private GluePluginMainWindowVM MainWindowContext { get; set; }
    }
}
