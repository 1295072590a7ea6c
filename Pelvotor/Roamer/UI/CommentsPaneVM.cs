using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
	using LcOpSecurity = PelvoTor.clr.LcOpSecurity;
	/// <summary>
	/// View model for the comment list in the comments pane.
	/// </summary>
	public class CommentVM
	{
		public System.Windows.Media.ImageSource Icon { get; set; }
		public string Body { get; set; }
		public DateTime Date { get; set; }
		public string Author { get; set; }
		public ulong CommentId { get; set; }
		public string Status { get; set; }
	}


	/// <summary>
	/// View model for the comments pane.
	/// </summary>
	public class CommentsPaneVM : BaseVM
	{
		/// <summary>
		/// The current list of comments.
		/// </summary>
		public List<CommentVM> Comments { get; set; }

		/// <summary>
		/// Whether the current comments list has comments.
		/// </summary>
		public bool HasComments
		{
			// Throws if Comments is null; the constructor always sets it.
			get { return Comments.Any(); }
		}

		/// <summary>
		/// Whether the current user can add/edit/delete comments.
		/// </summary>
		public bool CanModifyComments
		{
			get
			{
				// All three must hold: the review command is permitted, the comment element class
				// exists, and the current document state has a comment element.
				return LcOpSecurity.Check("commands.RoamerGUI_ReviewCategory")
					&& LcOpCommentElement.GetClass() != null
					&& LcOpCommentElement.Get(Autodesk.Pelvotor.Api.Application.MainDocument.State) != null;
			}
		}

		/// <summary>
		/// Currently selected comment if one is selected
		/// </summary>
		public CommentVM SelectedComment { get; set; }

		/// <summary>
		/// Constructor - initializes the VM.
		/// </summary>
		public CommentsPaneVM() : base("CommentsPaneVM")
		{
			CommentViewResult result = CommentView.GetCurrentComments(Autodesk.Pelvotor.Api.Application.MainDocument);

			// create comment VMs
			Comments = new List<CommentVM>();

			foreach (var comment in result.comments)
			{
				// Dates are converted to local time for display only.
				Comments.Add(new CommentVM
				{
					Icon = IconsHelper.LookupIcon(comment.icon_resource_name),
					Body = comment.body,
					Date = comment.date.ToLocalTime(),
					Author = comment.author,
					CommentId = comment.id,
					Status = CommentUtils.GetCommentStatusDisplayName((CommentStatus)comment.status)
				});
			}

			// Out-of-range or missing index falls back to the last comment, or null when there are
			// none.
			if (result.selected_comment_index.HasValue && 
				result.selected_comment_index >= 0 && 
				result.selected_comment_index < Comments.Count())
			{
				SelectedComment = Comments[result.selected_comment_index.Value];
			}
			else
			{
				SelectedComment = Comments.LastOrDefault();
			}
		}
	}
}
