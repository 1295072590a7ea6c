/*
 * Describes the selection in the workbook item view. Until the raiser sets the properties, they
 * read as not single-selected, Id -1, an empty TakeoffName and not a group.
 */
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class SingleSelectedItemOrGroupInWorkbookItemViewEventArgs : EventArgs
    {
        public SingleSelectedItemOrGroupInWorkbookItemViewEventArgs()
        {
            IsSingleSelected = false;
            Id = -1;
            TakeoffName = string.Empty;
            IsGroup = false;
        }
        public bool IsSingleSelected { get; set; }
        public long Id { get; set; }
        public String TakeoffName { get; set; }
        public bool IsGroup { get; set; }
    }
}
