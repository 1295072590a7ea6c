// Engine stand-in: Autodesk.Pelvotor.Api.Application, the host's one open document.
namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        private static readonly Document s_document = new Document();

        public static Document MainDocument { get { return s_document; } }

        public static Document ActiveDocument { get { return s_document; } }
    }
}
