/*
 * Shared comment helpers: a lazily built list of localised status entries, a lookup from a status
 * to its display name, and the add-comment flow. Adding shows the edit dialog modally. If the user
 * confirms, it copies the document's current comments, appends one new comment and writes the
 * whole collection back through CommentElement.UpdateComments.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public static class CommentUtils
    {
        /// <summary>
        /// Built on the first read of CommentStatuses and then reused by every later caller,
        /// including each edit dialog's status list.
        /// </summary>
        private static List<LocalisedEnum<CommentStatus>> _commentStatuses;

        public static List<LocalisedEnum<CommentStatus>> CommentStatuses
        {
            get
            {
                if (_commentStatuses == null)
                {
                    _commentStatuses = LocalisedEnum<CommentStatus>.Create("RoamerUI");
                }

                return _commentStatuses;
            }
        }

        public static string GetCommentStatusDisplayName(CommentStatus status)
        {
            LocalisedEnum<CommentStatus> entry = LocalisedEnum<CommentStatus>.Find(status, CommentStatuses);

            if (entry != null)
            {
                return entry.DisplayName;
            }

            // A status with no localised entry yields an empty string rather than null.
            return string.Empty;
        }

        public static bool DisplayAddCommentDialog()
        {
            EditCommentDialogVM vm = new EditCommentDialogVM();

            if (DialogHelper.ShowModal(new EditCommentDialog(vm)) != true)
            {
                // comment not added
                return false;
            }

            // The change is made on a copy that is then passed whole to UpdateComments, instead of
            // editing the current collection in place.
            CommentCollection currentComments = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentComments.CreateCopy();
            // Reads the status chosen in the dialog and the current user as author; the document
            // supplies the new comment's unique id.
            Comment comment = Autodesk.Pelvotor.Api.Application.MainDocument.CreateCommentWithUniqueId(vm.Body, vm.Status.Value, AssigneeUtils.Instance.CurrentUser);
            currentComments.Add(comment);
            CommentElement.UpdateComments(Autodesk.Pelvotor.Api.Application.MainDocument, currentComments);

            return true;
        }
    }
}
