// Engine stand-in: the clash engine's host API set-up per document (ClashImpl): the document's clash
// part is made when the API is initialised for it; nothing is torn down.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public static class ClashImpl
    {
        public static void InitialiseApi(Document document) { document.GetClash(); }
        public static void TerminateApi(Document document) { }
    }
}
