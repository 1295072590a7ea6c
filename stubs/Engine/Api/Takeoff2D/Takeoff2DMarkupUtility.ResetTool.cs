// Engine stand-in: Takeoff2DMarkupUtility (partial): the takeoff plug-in's reset of a document's tool back
// to the select tool when its takeoff loads.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class Takeoff2DMarkupUtility
    {
        public static void ResetToolBackToPelvotorSelect(Document document)
        {
            if (document != null)
                document.Tool.Value = Tool.Select;
        }
    }
}
