// Engine stand-in: host API Api.Clash.DocumentExtensions: a document's clash part (one per document).
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Clash
{
    public static class DocumentExtensions
    {
        private static readonly ConditionalWeakTable<Document, DocumentClash> s_clash = new ConditionalWeakTable<Document, DocumentClash>();

        public static DocumentClash GetClash(this Document document)
        {
            return s_clash.GetValue(document, d => new DocumentClash());
        }
    }
}
