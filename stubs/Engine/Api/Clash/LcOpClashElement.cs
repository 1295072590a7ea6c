// Engine stand-in: the document's clash element (Api.Interop LcOpClashElement): the custom colours
// the two clashing items are highlighted in (as set; red and green until then).
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpClashElement
    {
        public static Color CustomHighlightColorObject1 { get; set; } = new Color(1, 0, 0);
        public static Color CustomHighlightColorObject2 { get; set; } = new Color(0, 1, 0);
    }
}
