// Engine stand-in: Document.GetTimeliner() (Autodesk.Pelvotor.Api.Timeliner), a document's TimeLiner;
// made on first use (TimelinerImpl.InitialiseAPI makes it when the plug-in starts the API).
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public static class DocumentTimelinerExtensions
    {
        private static readonly ConditionalWeakTable<Document, DocumentTimeliner> s_timeliners = new ConditionalWeakTable<Document, DocumentTimeliner>();

        public static DocumentTimeliner GetTimeliner(this Document document)
        {
            return s_timeliners.GetValue(document, d => new DocumentTimeliner(d));
        }

        internal static void Drop(Document document)
        {
            s_timeliners.Remove(document);
        }
    }
}
