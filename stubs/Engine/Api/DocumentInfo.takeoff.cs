// Engine stand-in: Autodesk.Pelvotor.Api.DocumentInfo, what the takeoff reads: the document's top (Value, as
// the document part gives it), its current sheet, and a sheet found by its guid.
using System;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentInfo
    {
        /// <summary>The document's top (this object; the takeoff reads it through the document part's Value).</summary>
        public DocumentInfo Value { get { return this; } }

        /// <summary>The current sheet, or null when the document has none.</summary>
        public SheetInfo CurrentSheet
        {
            get
            {
                int index = IndexOfSheetId(CurrentSheetId);
                return index < 0 ? null : (SheetInfo)Children[index];
            }
        }
    }

    public partial class SheetInfo
    {
        /// <summary>The sheet's guid, made from its id (the same sheet gives the same guid).</summary>
        public Guid Guid
        {
            get
            {
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Id ?? string.Empty)));
            }
        }
    }

    public static class SheetCollectionExtensions
    {
        /// <summary>The index of the sheet with that guid among the document's sheets, or -1.</summary>
        public static int IndexOfGuid(this ReadOnlyCollection<object> sheets, Guid guid)
        {
            for (int i = 0; i < sheets.Count; i++)
            {
                var sheet = sheets[i] as SheetInfo;
                if (sheet != null && sheet.Guid == guid)
                    return i;
            }
            return -1;
        }
    }
}
