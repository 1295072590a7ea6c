// Engine stand-in: Autodesk.Pelvotor.Api.FileReferenceResolver, the engine's resolver of a file's
// references: the folders it searches (a ';'-separated path).
namespace Autodesk.Pelvotor.Api
{
    public class FileReferenceResolver
    {
        private string m_search_path = string.Empty;

        public string GetSearchPath()
        {
            return m_search_path;
        }

        public void SetSearchPath(string path)
        {
            m_search_path = path ?? string.Empty;
        }
    }
}
