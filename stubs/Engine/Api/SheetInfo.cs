// Engine stand-in: Autodesk.Pelvotor.Api.SheetInfo, one sheet of a document and its kind.
using Interop = Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api
{
    public class SheetInfo : NativeHandle
    {
        public SheetInfo(SheetType type)
            : this(Interop.RenderDocumentElements.NewInit())
        {
            SheetType = type;
        }

        private SheetInfo(Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        public SheetType SheetType { get; private set; }
    }
}
