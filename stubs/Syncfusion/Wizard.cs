// Stand-in for the Syncfusion WPF WizardControl and WizardPage (Syncfusion.Windows.Tools.Controls): the
// pages it holds and the page selected. WPF does not run here: the members the program calls are present.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Tools.Controls
{
    public partial class WizardControl : ItemsControl
    {
        public static readonly RoutedEvent SelectedPageChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedPageChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WizardControl));

        private WizardPage m_selected_page;

        public event RoutedEventHandler SelectedPageChanged
        {
            add { AddHandler(SelectedPageChangedEvent, value); }
            remove { RemoveHandler(SelectedPageChangedEvent, value); }
        }

        public WizardPage SelectedWizardPage
        {
            get { return m_selected_page; }
            set
            {
                if (m_selected_page == value)
                    return;
                m_selected_page = value;
                RaiseEvent(new RoutedEventArgs(SelectedPageChangedEvent, this));
            }
        }
    }

    public partial class WizardPage : ContentControl
    {
    }
}
