/*
 * Clears the dialog's DataContext when its hosting window closes, by hooking that window's Closed
 * event once the control has loaded.
 */
using Syncfusion.Windows.Controls.Grid;
using Syncfusion.XlsIO;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Code behind for user control ResourceEditorDialog.xaml.
    /// </summary>
    public partial class ResourceEditorDialog : UserControl
    {
        public ResourceEditorDialog()
        {
            InitializeComponent();
            // The parent window is looked up on Loaded because the control has no parent while the
            // constructor runs.
            this.Loaded += new RoutedEventHandler(ResourceEditorDialog_Loaded);
        }

        void ResourceEditorDialog_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = this.FindParentElementOfType<Window>();
            if (window != null)
            {
                window.Closed += new EventHandler(win_Closed);
            }
        }

        void win_Closed(object sender, EventArgs e)
        {
            Window win = sender as Window;
            if(null != win)
            {
                // This runs only when the sender is a Window.
                this.DataContext = null;
            }
        }
    }
}
