// Engine stand-in: host API clash test (Api.Clash): its settings and the results the document holds
// for it (the stand-in does no geometry).
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class ClashTest
    {
        public string DisplayName { get; set; } = "";
        public Guid Guid { get; } = Guid.NewGuid();
        public ClashTestType TestType { get; set; }
        public ClashTestStatus Status { get; set; }
        public double Tolerance { get; set; }
        public DateTime? LastRun { get; set; }
        public IList<IClashResult> Children { get; } = new List<IClashResult>();
        public override string ToString() { return DisplayName; }
    }
}
