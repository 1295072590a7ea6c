// Engine stand-in: host API clash test selection (Api.Clash): the items of one side of a test and
// the primitive types it tests.
namespace Autodesk.Pelvotor.Api.Clash
{
    public class ClashSelection
    {
        public Selection Selection { get; } = new Selection(new ModelItemCollection());
        public PrimitiveTypes PrimitiveTypes { get; set; } = PrimitiveTypes.Triangles;
        public bool SelfIntersect { get; set; }

        internal void CopyFrom(ClashSelection other)
        {
            Selection.CopyFrom(other.Selection);
            PrimitiveTypes = other.PrimitiveTypes;
            SelfIntersect = other.SelfIntersect;
        }
    }
}
