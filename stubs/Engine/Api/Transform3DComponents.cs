// Host API stand-in: Autodesk.Pelvotor.Api.Transform3DComponents, a transform factored into scale and
// rotation (about a centre) and a translation; Combine puts them back together.
namespace Autodesk.Pelvotor.Api
{
    public partial class Transform3DComponents
    {
        private readonly Vector3D m_centre;

        public Transform3DComponents(Vector3D scale, Rotation3D rotation, Vector3D translation, Vector3D centre)
        {
            Scale = scale;
            Rotation = rotation;
            Translation = translation;
            m_centre = centre;
        }

        public Vector3D Scale { get; set; }
        public Rotation3D Rotation { get; set; }
        public Vector3D Translation { get; set; }

        public Transform3D Combine()
        {
            return Transform3D.Compose(Scale, Rotation, Translation, m_centre);
        }
    }
}
