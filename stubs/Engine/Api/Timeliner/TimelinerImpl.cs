// Engine stand-in: Autodesk.Pelvotor.Internal.ApiImplementation.TimelinerImpl, the engine side of the
// TimeLiner API per document: started when a document becomes the main one, ended when it stops
// being it (its DocumentTimeliner is made, then let go).
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public static class TimelinerImpl
    {
        public static void InitialiseAPI(Document document)
        {
            document.GetTimeliner();
        }

        public static void TerminateAPI(Document document)
        {
            DocumentTimelinerExtensions.Drop(document);
        }
    }
}
