/*
 * Code-behind for an item editor that filters what is typed into its line-thickness box.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public partial class ItemEditor : UserControl
    {
        public ItemEditor()
        {
            InitializeComponent();
        }

        private void TextBox_LineThickness_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Matches any run of characters other than digits, dot and comma, so "2a" is blocked
            // while "1,5" passes.
            Regex regex = new Regex(@"[^0-9.,]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
