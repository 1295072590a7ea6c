// Host API stand-in: Autodesk.Pelvotor.Api.ClipPlaneSet, the planes of a sectioning set.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public class ClipPlaneSet
    {
        private readonly List<ClipPlane> m_planes = new List<ClipPlane>();

        public int Size()
        {
            return m_planes.Count;
        }

        public ClipPlane Get(int index)
        {
            return m_planes[index];
        }

        public void Add(ClipPlane plane)
        {
            m_planes.Add(plane);
        }
    }
}
