/*
 * Small find dialog: the caller passes the search function, and Find Next calls it with the
 * entered text and closes the window. The button is enabled only while the text is non-empty. The
 * first keyboard focus moves to the search box and selects its text.
 */
using System;
using System.Windows;


namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Quick find dialog.
    /// </summary>
    public partial class QuickFindDialog : Window
    {
        public QuickFindDialog(Action<String> find_fn)
        {
            // Subscribed before InitializeComponent; OnGotFocus removes itself, so only the first
            // focus is redirected.
            GotKeyboardFocus += OnGotFocus;
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            m_find_fn = find_fn;
        }

        public String SearchStr
        {
            get { return Search.Text; }
            set
            {
                // Search_TextChanged is called directly so FindNextButton matches the new text; it
                // reads neither argument, so nulls are passed.
                Search.Text = value; Search_TextChanged(null, null);
            }
        }

        private void FindNext_Click(object sender, RoutedEventArgs e)
        {
            m_find_fn(SearchStr);
            this.Close();
        }

        private void Search_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Whitespace-only text still enables the button; only an empty box disables it.
            FindNextButton.IsEnabled = !String.IsNullOrEmpty(SearchStr);
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            GotKeyboardFocus -= OnGotFocus;
            Search.Focus();
            Search.SelectAll();
            e.Handled = true;
        }

        // The search function.
        public Action<String> m_find_fn;
    }
}
