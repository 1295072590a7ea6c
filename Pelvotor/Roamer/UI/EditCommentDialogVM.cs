/*
 * View model for the add/edit comment dialog. Given an existing comment, it loads that comment's
 * body and its matching localised status under an edit title. Otherwise it starts with an empty
 * body, the first status in the shared list and an add title. Callers read Body and Status.Value
 * after the dialog returns true.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Roamer.UI
{
	using LcUResource = PelvoTor.clr.LcUResource;
	public class EditCommentDialogVM : BaseVM
	{
		public string DialogTitle { get; private set; }
		public string Body { get; set; }
		public List<LocalisedEnum<CommentStatus>> CommentStatuses { get; set; }
		public LocalisedEnum<CommentStatus> Status { get; set; }

		public EditCommentDialogVM(Comment comment = null) : base("EditCommentDialogVM")
		{
			CommentStatuses = CommentUtils.CommentStatuses;

			if (comment != null)
			{
				DialogTitle = LcUResource.FindString("RoamerUI_UIString_CommentsEditComment", "Edit Comment*");
				Body = comment.Body;
				// Matches the comment's status against the shared list so the dialog's status
				// choice starts on the existing value.
				Status = LocalisedEnum<CommentStatus>.Find(comment.Status, CommentStatuses);
			}
			else
			{
				DialogTitle = LcUResource.FindString("RoamerUI_UIString_CommentsAddComment", "Add Comment*");
				Body = string.Empty;
				// FirstOrDefault gives null if the status list is empty.
				Status = CommentStatuses.FirstOrDefault();
			}
		}
	}
}
