// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.DocumentExtensions, a document's takeoff data
// (one DocumentTakeoff per document).
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public static class DocumentExtensions
    {
        private static readonly ConditionalWeakTable<Document, DocumentTakeoff> s_takeoffs = new ConditionalWeakTable<Document, DocumentTakeoff>();

        public static DocumentTakeoff GetTakeoff(this Document document)
        {
            return s_takeoffs.GetValue(document, d => new DocumentTakeoff(d));
        }

        internal static void Drop(Document document)
        {
            s_takeoffs.Remove(document);
        }
    }
}
