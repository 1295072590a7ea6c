// Engine stand-in: Autodesk.Pelvotor.Internal.ApiImplementation.TakeoffImpl, the engine side of the takeoff
// API per document: started when the plug-in loads on the main document (its DocumentTakeoff is made),
// ended when it unloads (let go), and the document's undo of a failed database edit (plain: the stand-in's
// document keeps no undo history; the database transaction has already been rolled back).
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public static class TakeoffImpl
    {
        private static Document s_document;

        public static bool IsApiInitialised()
        {
            return s_document != null;
        }

        public static void InitialiseAPI(Document document)
        {
            s_document = document;
            document.GetTakeoff();
        }

        public static void TerminateAPI(Document document)
        {
            DocumentExtensions.Drop(document);
            if (s_document == document)
                s_document = null;
        }

        public static void RollbackDocument(Document document)
        {
        }
    }
}
