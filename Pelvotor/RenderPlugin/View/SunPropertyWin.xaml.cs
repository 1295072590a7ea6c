using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Pelvotor.RenderPlugin.VM;

namespace Autodesk.Pelvotor.RenderPlugin.View
{
    /// <summary>
    /// SunPropertyWin.xaml 的交互逻辑
    /// </summary>
    public partial class SunPropertyWin : UserControl
    {
        /// <summary>
        /// 初始化SunPropertyWin的新实例
        /// </summary>
        public SunPropertyWin()
        {
            // Set before InitializeComponent so bindings resolve against the sun VM; otherwise
            // DataContext stays unset and is inherited.
            TabsWindowVM tabsWindowVM = RenderBrowserDockPane.ViewModel as TabsWindowVM;
            if (tabsWindowVM != null)
                DataContext = tabsWindowVM.SunPropertyVM;
            InitializeComponent();
        }
        /// <summary>
        /// Handles the Loaded event of the stretch header control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnStrechHeaderLoaded(object sender, RoutedEventArgs e)
        {
            // Wire this only to a Border inside a ContentPresenter's template; any other sender
            // makes these casts yield null.
            Border border = sender as Border;
            ContentPresenter cpres = border.TemplatedParent as ContentPresenter;

            cpres.HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// Handles the KeyDown event of the TextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Moving focus off the TextBox commits its LostFocus bindings; other keys are left
                // alone.
                m_sky_expander.Focus();
            }
        }
        /// <summary>
        /// Called when [sun angle settings clicked].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnSunAngleSettingsClicked(object sender, RoutedEventArgs e)
        {
            // A new LocationVM per click; nothing from the dialog is read back here.
            LocationVM vm = new LocationVM();
            vm.ShowDialog();
        }
    }
}
