// Engine stand-in: host API Document members the clash grouping uses: the document's file name.
namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        public string CurrentFileName { get { return FileName; } }
    }
}
