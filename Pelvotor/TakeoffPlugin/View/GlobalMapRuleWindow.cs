using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.View;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Code behind for user control GlobalMapRuleWindow.xaml.
    /// </summary>
    public partial class GlobalMapRuleWindow : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the window declares an empty Grid.
        /// </summary>
        public GlobalMapRuleWindow()
        {
            this.InitializeComponent();
        }
    }
}
