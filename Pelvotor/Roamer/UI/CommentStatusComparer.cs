/*
 * Sorts comment search rows by status. Each row's Status text is parsed back into the
 * CommentStatus enum and compared by enum value, and the order is reversed for a descending sort.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class CommentStatusComparer : IComparer
    {
        private ListSortDirection m_direction;

        public CommentStatusComparer(ListSortDirection direction)
        {
            this.m_direction = direction;
        }

        public int Compare(object x, object y)
        {
            // Enum.Parse throws if the text is not a CommentStatus name or number, and the casts
            // throw if an item is not a CommentSearchResultVM.
            CommentStatus status1 = (CommentStatus) Enum.Parse(typeof (CommentStatus), ((CommentSearchResultVM) x).Status);
            CommentStatus status2 = (CommentStatus) Enum.Parse(typeof (CommentStatus), ((CommentSearchResultVM) y).Status);

            if (m_direction == ListSortDirection.Descending)
            {
                // Swapping the operands reverses the order without negating the result.
                return status2.CompareTo(status1);
            }

            return status1.CompareTo(status2);
        }
    }
}
