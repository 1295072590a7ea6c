// Host API stand-in: what the 2D takeoff reads of a model (a 2D sheet's model): its units, its transform
// (identity unless set) and a guid that stays the model's own.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Model
    {
        private Guid m_guid = Guid.NewGuid();
        private Transform3D m_transform;

        public Units Units { get; set; } = Units.Meters;

        public Transform3D Transform
        {
            get { return m_transform ?? (m_transform = Transform3D.CreateIdentity()); }
            set { m_transform = value; }
        }

        public Guid Guid { get { return m_guid; } }
    }
}
