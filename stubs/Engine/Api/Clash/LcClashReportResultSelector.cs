// Engine stand-in: the clash report's result selector (Api.Interop LcClashReportResultSelector): the
// guids of the results a report is to list.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcClashReportResultSelector
    {
        public ISet<Guid> Guids { get; } = new HashSet<Guid>();
        public void AddGuid(Guid guid) { Guids.Add(guid); }
    }
}
