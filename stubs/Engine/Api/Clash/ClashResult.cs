// Engine stand-in: host API clash result (Api.Clash). The engine's clash detection is not here:
// a result holds what the caller set on it.
using System;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class ClashResult : IClashResult
    {
        public string DisplayName { get; set; } = "";
        public Guid Guid { get; } = Guid.NewGuid();
        public ClashResultStatus Status { get; set; }
        public string AssignedTo { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime? ApprovedTime { get; set; }
        public DateTime? CreatedTime { get; set; }
        public string Description { get; set; }
        public double Distance { get; set; }
        public int Priority { get; set; }
        public Point3D Center { get; set; }
        public ModelItem Item1 { get; set; }
        public ModelItem Item2 { get; set; }
        public virtual bool IsGroup { get { return false; } }
        public ClashResultGroup ParentGroup { get; internal set; }
        public override string ToString() { return DisplayName; }
    }
}
