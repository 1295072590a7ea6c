// Engine stand-in: host API document clash part (Api.Clash): the document's clash tests.
namespace Autodesk.Pelvotor.Api.Clash
{
    public class DocumentClash
    {
        public DocumentClashTests TestsData { get; } = new DocumentClashTests();
    }
}
