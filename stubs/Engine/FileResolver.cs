// Engine stand-in: the engine side of 029's Autodesk.Pelvotor.Roamer.Interop.FileResolver: whether a file
// name resolves for a document, i.e. names a file that exists (a relative name from the document's folder).
using System.IO;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class FileResolver
  {
    public static bool DoesResolve(Document doc, string file_name)
    {
      if (string.IsNullOrWhiteSpace(file_name))
        return false;
      if (!Path.IsPathRooted(file_name) && doc != null && !string.IsNullOrEmpty(doc.FileName))
        file_name = Path.Combine(Path.GetDirectoryName(doc.FileName), file_name);
      return File.Exists(file_name);
    }
  }
}
