// Engine stand-in: host API clash result contract (Api.Clash), met by a result and a result group.
using System;

namespace Autodesk.Pelvotor.Api.Clash
{
    public interface IClashResult
    {
        string DisplayName { get; set; }
        Guid Guid { get; }
        ClashResultStatus Status { get; set; }
        string AssignedTo { get; set; }
        string ApprovedBy { get; set; }
        DateTime? ApprovedTime { get; set; }
        DateTime? CreatedTime { get; set; }
        string Description { get; set; }
        double Distance { get; set; }
        int Priority { get; set; }
        Point3D Center { get; set; }
        bool IsGroup { get; }
        ClashResultGroup ParentGroup { get; }
    }
}
