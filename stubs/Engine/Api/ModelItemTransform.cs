// Host API stand-in: the override transform of a model item (ModelItem.Transform): the position,
// rotation (degrees about X, Y, Z) and scale set on it, read back, and the transform they make (scale,
// then rotation, then the move to the position), which object manipulation changes.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class ModelItemTransform
    {
        public Vector3D Position { get; private set; } = new Vector3D(0, 0, 0);

        public Vector3D Rotation { get; private set; } = new Vector3D(0, 0, 0);

        public Vector3D Scale { get; private set; } = new Vector3D(1, 1, 1);

        public void SetPosition(Vector3D position)
        {
            Position = position;
        }

        public void SetRotation(Vector3D rotation)
        {
            Rotation = rotation;
        }

        public Transform3D Value
        {
            get
            {
                const double radians = Math.PI / 180;
                Rotation3D rotation = Rotation3D.CreateFromEulerAngles(Rotation.X * radians, Rotation.Y * radians, Rotation.Z * radians);
                return Transform3D.Compose(Scale, rotation, Position, Vector3D.Zero);
            }
            set
            {
                const double degrees = 180 / Math.PI;
                Transform3DComponents parts = value.Factor();
                EulerAngleResult angles = parts.Rotation.ToEulerAngles();
                Position = parts.Translation;
                Rotation = new Vector3D(angles.X * degrees, angles.Y * degrees, angles.Z * degrees);
                Scale = parts.Scale;
            }
        }
    }
}
