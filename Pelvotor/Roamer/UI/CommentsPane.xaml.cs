/*
 * Code-behind for the comments pane. It shows the selected comment's full body and handles the
 * add, edit, delete and help actions. Each modifying action first checks the view model's
 * CanModifyComments, copies the document's current comments, applies one change and hands the
 * whole collection to CommentElement.UpdateComments. The list's selected index is used directly as
 * an index into the document's current comments, so both lists must be in the same order.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
	using LcUResource = PelvoTor.clr.LcUResource;
	/// <summary>
	/// Interaction logic for CommentsPane.xaml
	/// </summary>
	public partial class CommentsPane
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CommentsPane"/> class.
		/// </summary>
		public CommentsPane()
		{
			InitializeComponent();

			// The panel holder later replaces this DataContext whenever the document's comments
			// change, and CanModifyComments always reads whichever view model is current.
			DataContext = new CommentsPaneVM();
			// The Delete key goes through the same confirmed deletion as the delete button.
			KeyDown += CommentsPane_KeyDown;
		}

		private void CommentsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Cleared first so the text box stays empty when the selection is removed or spans
			// several items.
			u_selected_comment.Text = string.Empty;

			// Only the items added by this change are checked, not the whole selection.
			IList selection = e.AddedItems;

			if (selection.Count == 1)
			{
				if (selection[0] is CommentVM vm)
				{
					u_selected_comment.Text = vm.Body;
				}
			}
		}

		protected void AddComment_OnClick(object sender, RoutedEventArgs e)
		{
			if (!CanModifyComments())
			{
				return;
			}

			CommentUtils.DisplayAddCommentDialog();
		}

		private int? GetSelectedCommentIndex()
		{
			// SelectedIndex is -1 when nothing is selected; the upper bound is checked against the
			// comment view's count of current comments.
			int index = u_comments_list.SelectedIndex;

			if (index < 0 || index >= CommentView.GetCurrentComments(Autodesk.Pelvotor.Api.Application.MainDocument).comments.Count)
			{
				return null;
			}

			return index;
		}

		private Comment GetSelectedComment()
		{
			int? index = GetSelectedCommentIndex();

			if (index == null)
			{
				return null;
			}

			// The checked index is applied to CurrentComments.Value, so that collection must match
			// the comment view's order and length.
			return Autodesk.Pelvotor.Api.Application.MainDocument.CurrentComments.Value[index.Value];
		}

		protected void EditComment_OnClick(object sender, RoutedEventArgs e)
		{
			if (!CanModifyComments())
			{
				return;
			}

			Comment comment = GetSelectedComment();

			if (comment == null)
			{
				return;
			}

			EditCommentDialogVM vm = new EditCommentDialogVM(comment);

			if (DialogHelper.ShowModal(new EditCommentDialog(vm)) == true)
			{
				// Saving with an unchanged body and status writes nothing, so the date and author
				// stay as they were.
				if (comment.Body == vm.Body && comment.Status == vm.Status.Value)
				{
					return;
				}

				Comment updatedComment = comment.CreateCopy();

				updatedComment.Body = vm.Body;
				updatedComment.Status = vm.Status.Value;

				// Update the comment change date and author since the changes are manually made.
				// Plugins will set these for their own changes
				updatedComment.CreationDate = System.DateTime.UtcNow;
				updatedComment.Author = AssigneeUtils.Instance.CurrentUser;

				CommentCollection comments = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentComments.CreateCopy();
				// The index is looked up again here; if the selection stopped being valid while
				// the dialog was open, .Value on the null result throws.
				comments[GetSelectedCommentIndex().Value] = updatedComment;

				CommentElement.UpdateComments(Autodesk.Pelvotor.Api.Application.MainDocument, comments);
			}
		}

		private bool CanModifyComments()
		{
			// False when DataContext is not a CommentsPaneVM, so every modifying action then does
			// nothing.
			return DataContext is CommentsPaneVM vm && vm.CanModifyComments;
		}

		private void CommentsPane_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete)
			{
				DeleteSelectedComment();
			}
		}

		protected void Help_OnClick(object sender, RoutedEventArgs e)
		{
			// Help handling is re-enabled before the topic is shown; "dlg_COMMENTS" is the same id
			// the panel holder gives the dock window.
			NWHelp.IgnoreHelpRequest = false;
			NWHelp.ShowHelp(NWHelp.DefaultHelpFile, "dlg_COMMENTS");
			// Marks the click handled so it does not bubble on to other handlers.
			e.Handled = true;
		}

		protected void DeleteComment_OnClick(object sender, RoutedEventArgs e)
		{
			DeleteSelectedComment();
		}

		private void DeleteSelectedComment()
		{
			if (!CanModifyComments())
			{
				return;
			}

			// The prompt is shown before the selection is checked, so it appears even when no
			// comment is selected.
			if (NWMessageBox.Show(LcUResource.FindString("RoamerUI_UIString_CommentsConfirmDeleteBody", "Are you sure you want to delete this comment?*"),
				LcUResource.FindString("RoamerUI_UIString_CommentsDeleteComment", "Delete Comment*"),
				DialogButtons.YesNo,
				NWMessageBox.Icon.Warning) != NWDialogResult.Yes)
			{
				return;
			}

			Comment comment = GetSelectedComment();

			// With no valid selection, a confirmed delete does nothing.
			if (comment != null)
			{
				CommentCollection comments = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentComments.CreateCopy();
				comments.Remove(comment);

				CommentElement.UpdateComments(Autodesk.Pelvotor.Api.Application.MainDocument, comments);
			}
		}
	}
}
