// Engine stand-in: host API clash result group (Api.Clash): a named group of results.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class ClashResultGroup : IClashResult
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
        public bool IsGroup { get { return true; } }
        public ClashResultGroup ParentGroup { get; internal set; }
        public IList<IClashResult> Children { get; } = new List<IClashResult>();
        public override string ToString() { return DisplayName; }
    }
}
