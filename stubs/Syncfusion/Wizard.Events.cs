// Stand-in for Syncfusion's WPF WizardControl (Syncfusion.Windows.Tools.Controls): its Next/Finish/Cancel
// button events, the cancellable page change and the pages' next/previous links. Called members only; WPF
// does not run here, so no button raises them.
using System.Windows;

namespace Syncfusion.Windows.Tools.Controls
{
    public enum WizardPageSelectionChangeCause
    {
        NavigationButton,
        Other
    }

    public class WizardPageSelectionChangeEventArgs : RoutedEventArgs
    {
        public WizardPageSelectionChangeEventArgs(WizardPage oldPage, WizardPageSelectionChangeCause cause)
        {
            OldPage = oldPage;
            Cause = cause;
        }

        public WizardPage OldPage { get; }
        public WizardPageSelectionChangeCause Cause { get; }
        public bool Cancel { get; set; }
    }

    public delegate void WizardPageSelectionChangeEventHandler(object sender, WizardPageSelectionChangeEventArgs e);

    public partial class WizardControl
    {
        public event RoutedEventHandler Next;
        public event RoutedEventHandler Finish;
        public event RoutedEventHandler Cancel;
        public event WizardPageSelectionChangeEventHandler SelectedPageChanging;
    }

    public partial class WizardPage
    {
        public WizardPage NextPage { get; set; }
        public WizardPage PreviousPage { get; set; }
    }
}
