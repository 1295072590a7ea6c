// Engine stand-in: Autodesk.Pelvotor.Api.SheetInfo, one sheet of a document (a saved item under its top, DocumentInfo), known by its id, and its kind.
using Interop = Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api
{
    public partial class SheetInfo : SavedItem
    {
        public SheetInfo(SheetType type)
            : this(Interop.RenderDocumentElements.NewInit())
        {
            SheetType = type;
        }

        internal SheetInfo(string id)
            : this(SheetType.StandardView)
        {
            Id = id;
        }

        /// <summary>The sheet's id within its document.</summary>
        public string Id { get; private set; }

        private SheetInfo(Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        public SheetType SheetType { get; internal set; }
    }
}
