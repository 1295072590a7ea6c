using Autodesk.Pelvotor.RenderPlugin.VM;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.RenderPlugin.View
{
    /// <summary>
    /// Interaction logic for TextureSpacePropertyWin.xaml
    /// </summary>
    public partial class TextureSpacePropertyWin : UserControl
    {
        /// <summary>
        /// DataContext is assigned before InitializeComponent so XAML bindings resolve against the
        /// shared view model from the start. If ViewModel is not a TabsWindowVM, the DataContext
        /// stays inherited from the parent.
        /// </summary>
        public TextureSpacePropertyWin()
        {
            // Functional Area: Binding data contexts
            // Binds the DataContext of the control to the shared TextureSpacePropertyVM
            // derived from RenderBrowserDockPane.ViewModel.
            if (RenderBrowserDockPane.ViewModel is TabsWindowVM vm)
            {
                DataContext = vm.TextureSpacePropertyVM;
            }
            InitializeComponent();
        }

        private void OnStrechHeaderLoaded(object sender, RoutedEventArgs e)
        {
            Border b = sender as Border;
            ContentPresenter presenter = b.TemplatedParent as ContentPresenter;
            // Makes the header's presenter stretch so the header fills the full available width.
            presenter.HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Functional Area: Keyboard commit
            // Moves focus away from the value box when Enter is pressed.
            if (e.Key == Key.Return)
            {
                // Moving focus off the text box makes bindings that update on lost focus push the
                // typed value.
                m_scroll_viewer.Focus();
            }
        }
    }
}
