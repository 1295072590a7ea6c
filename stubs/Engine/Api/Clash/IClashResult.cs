// Engine stand-in: host API clash result contract (Api.Clash), met by a result and a result group.
using System;

namespace Autodesk.Pelvotor.Api.Clash
{
    public interface IClashResult
    {
        string DisplayName { get; set; }
        Guid Guid { get; set; }
        GroupItem Parent { get; }
        CommentCollection Comments { get; }
        bool IsGroup { get; }
        bool IsDisposed { get; }
        ClashResultStatus Status { get; set; }
        Assignee AssignedTo { get; set; }
        bool AssignedToVaries { get; }
        Assignee ApprovedBy { get; set; }
        bool ApprovedByVaries { get; }
        DateTime? ApprovedTime { get; set; }
        bool ApprovedTimeVaries { get; }
        Assignee ResolvedBy { get; set; }
        bool ResolvedByVaries { get; }
        DateTime? ResolvedTime { get; set; }
        bool ResolvedTimeVaries { get; }
        DateTime? CreatedTime { get; set; }
        bool CreatedTimeVaries { get; }
        string Description { get; set; }
        double Distance { get; set; }
        int Priority { get; set; }
        Point3D Center { get; set; }
        ClashTestType TestType { get; set; }
        SimulationType SimulationType { get; set; }
        DateTime? SimulationStartTime { get; set; }
        DateTime? SimulationEndTime { get; set; }
        string SimulationName { get; set; }
        bool SimulationEventNameVaries { get; }
        ExternalLink ExternalLink { get; set; }
        bool HasSavedViewpoint { get; set; }
        bool HasRedlines { get; set; }
        ClashResult RepresentativeResult { get; }
        ModelItemCollection Selection1 { get; }
        ModelItemCollection Selection2 { get; }
        ModelItemCollection CompositeItemSelection1 { get; }
        ModelItemCollection CompositeItemSelection2 { get; }
    }
}
