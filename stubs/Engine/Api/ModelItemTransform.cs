// Host API stand-in: the override transform of a model item (ModelItem.Transform): the position and
// rotation (degrees about X, Y, Z) set on it, read back.
namespace Autodesk.Pelvotor.Api
{
    public class ModelItemTransform
    {
        public Vector3D Position { get; private set; } = new Vector3D(0, 0, 0);

        public Vector3D Rotation { get; private set; } = new Vector3D(0, 0, 0);

        public void SetPosition(Vector3D position)
        {
            Position = position;
        }

        public void SetRotation(Vector3D rotation)
        {
            Rotation = rotation;
        }
    }
}
