/*
 * Shows an OK/Cancel dialog bound to a caller-supplied EditCommentDialogVM, exposed through VM for
 * the caller.
 */
using System.Windows;
using Autodesk.Pelvotor.Gui.Common.View;

#nullable disable

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Interaction logic for EditCommentDialog.xaml
    /// </summary>
    public partial class EditCommentDialog : OKCancelDialog
    {
        public EditCommentDialog(EditCommentDialogVM vm)
        {
            // DataContext is set before InitializeComponent so bindings see the view model from
            // the start.
            VM = vm;
            DataContext = VM;
            InitializeComponent();
        }

        public EditCommentDialogVM VM { get; private set; }
    }
}
