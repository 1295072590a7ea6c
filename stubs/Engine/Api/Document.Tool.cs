// Host API stand-in: Document.Tool, the document's current tool.
namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private DocumentTool m_tool;

        public DocumentTool Tool { get { return m_tool ?? (m_tool = new DocumentTool()); } }
    }
}
