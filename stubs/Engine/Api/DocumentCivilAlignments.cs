// Host API stand-in: Autodesk.Pelvotor.Api.DocumentCivilAlignments, the document's civil alignments
// (none, until a civil model is loaded; the stand-in loads none), whether they are shown, and the active one.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public class DocumentCivilAlignments
    {
        private readonly List<CivilAlignment> m_alignments = new List<CivilAlignment>();

        public bool Enabled { get; set; }

        public int ActiveAlignmentIndex { get; set; }

        public IEnumerable<CivilAlignment> GetAlignments()
        {
            return m_alignments.AsReadOnly();
        }
    }
}
