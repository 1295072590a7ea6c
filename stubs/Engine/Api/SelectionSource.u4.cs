// Engine stand-in (Autodesk.Pelvotor.Api.SelectionSource, partial): the root a source's path starts from
// (the selection tree it was made in): its text up to the first '/'.
namespace Autodesk.Pelvotor.Api
{
    public partial class SelectionSource
    {
        public string GetRoot()
        {
            string text = ToString();
            int slash = text.IndexOf('/');
            return slash < 0 ? text : text.Substring(0, slash);
        }
    }
}
