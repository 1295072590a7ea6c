// Stand-in for Syncfusion's WPF WizardControl (Syncfusion.Windows.Tools.Controls): its Next/Finish/Cancel
// button events, the cancellable page change and the pages' next/previous links. Called members only.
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
        public WizardPageSelectionChangeEventArgs(WizardPage oldPage, WizardPage newPage, WizardPageSelectionChangeCause cause)
        {
            OldPage = oldPage;
            NewPage = newPage;
            Cause = cause;
        }

        public WizardPage OldPage { get; }
        public WizardPage NewPage { get; }
        public WizardPageSelectionChangeCause Cause { get; }
        public bool Cancel { get; set; }
    }

    public delegate void WizardPageSelectionChangeEventHandler(object sender, WizardPageSelectionChangeEventArgs e);

    public partial class WizardControl
    {
        public event RoutedEventHandler Next;
        public event RoutedEventHandler Back;
        public event RoutedEventHandler Finish;
        public event RoutedEventHandler Cancel;
        public event WizardPageSelectionChangeEventHandler SelectedPageChanging;

        /// <summary>The Next button: tells the listeners, then goes to the page's next page (or the one
        /// after it) unless a SelectedPageChanging listener cancels the change.</summary>
        public bool GoNext()
        {
            Next?.Invoke(this, new RoutedEventArgs());
            int index = Items.IndexOf(SelectedWizardPage);
            WizardPage next = SelectedWizardPage?.NextPage ?? (index + 1 < Items.Count ? Items[index + 1] as WizardPage : null);
            return ChangePage(next);
        }

        /// <summary>The Back button, as GoNext the other way.</summary>
        public bool GoBack()
        {
            Back?.Invoke(this, new RoutedEventArgs());
            int index = Items.IndexOf(SelectedWizardPage);
            WizardPage previous = SelectedWizardPage?.PreviousPage ?? (index > 0 ? Items[index - 1] as WizardPage : null);
            return ChangePage(previous);
        }

        public void PressFinish()
        {
            Finish?.Invoke(this, new RoutedEventArgs());
        }

        public void PressCancel()
        {
            Cancel?.Invoke(this, new RoutedEventArgs());
        }

        private bool ChangePage(WizardPage page)
        {
            if (page == null)
                return false;
            var args = new WizardPageSelectionChangeEventArgs(SelectedWizardPage, page, WizardPageSelectionChangeCause.NavigationButton);
            SelectedPageChanging?.Invoke(this, args);
            if (args.Cancel)
                return false;
            SelectedWizardPage = page;
            return true;
        }
    }

    public partial class WizardPage
    {
        public WizardPage NextPage { get; set; }
        public WizardPage PreviousPage { get; set; }
    }
}
