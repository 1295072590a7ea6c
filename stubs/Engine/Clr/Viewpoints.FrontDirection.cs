// Engine stand-in: setting a document's front direction from its current view (Autodesk.Pelvotor.Roamer.
// Interop.Viewpoints, partial): the view direction, levelled against the model's up direction, becomes
// the partition's front (read back by LcOaPartition.GetFrontVector).
namespace Autodesk.Pelvotor.Roamer.Interop
{
    using Autodesk.Pelvotor.Api;

    public partial class Viewpoints
    {
        public static unsafe void SetFrontDirection(Document doc)
        {
            UnitVector3D up = doc.State.GetPartition().GetUpVector();
            UnitVector3D view = doc.CurrentViewpoint.Value.InternalViewpoint.GetCamera().ViewDir();
            Vector3D level = view - up * view.Dot(up);
            if (level.Length > 1e-9)
                PartitionSide.Of(KernelSide.Of(doc.State).Partition).Front = level.Normalize();
        }
    }
}
