// Engine stand-in: host API clash result group (Api.Clash): a named group of results. What is set
// on the group is set on it and its results; a value "varies" when its results differ in it.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class ClashResultGroup : GroupItem, IClashResult
    {
        private ClashResultGroup(NativeHandleInit init) : base(ref init) { ClashItems.Register(this); }

        public ClashResultGroup() : this(NewBlock(typeof(ClashResultGroup))) { Guid = Guid.NewGuid(); }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return ClashItems.Find(reserved.Handle) ?? new ClashResultGroup(reserved);
        }

        private IEnumerable<IClashResult> Results { get { return Children.OfType<IClashResult>(); } }

        private bool Varies<T>(Func<IClashResult, T> value) { return Results.Select(value).Distinct().Skip(1).Any(); }

        private void SetAll(Action<IClashResult> set) { foreach (var r in Results) set(r); }

        private ClashResultStatus m_status; private Assignee m_assigned, m_approved_by, m_resolved_by;
        private DateTime? m_approved_time, m_resolved_time; private int m_priority;

        public ClashResultStatus Status { get { return m_status; } set { m_status = value; SetAll(r => r.Status = value); } }
        public Assignee AssignedTo { get { return m_assigned; } set { m_assigned = value; SetAll(r => r.AssignedTo = value); } }
        public bool AssignedToVaries { get { return Varies(r => r.AssignedTo?.DisplayName); } }
        public Assignee ApprovedBy { get { return m_approved_by; } set { m_approved_by = value; SetAll(r => r.ApprovedBy = value); } }
        public bool ApprovedByVaries { get { return Varies(r => r.ApprovedBy?.DisplayName); } }
        public DateTime? ApprovedTime { get { return m_approved_time; } set { m_approved_time = value; SetAll(r => r.ApprovedTime = value); } }
        public bool ApprovedTimeVaries { get { return Varies(r => r.ApprovedTime); } }
        public Assignee ResolvedBy { get { return m_resolved_by; } set { m_resolved_by = value; SetAll(r => r.ResolvedBy = value); } }
        public bool ResolvedByVaries { get { return Varies(r => r.ResolvedBy?.DisplayName); } }
        public DateTime? ResolvedTime { get { return m_resolved_time; } set { m_resolved_time = value; SetAll(r => r.ResolvedTime = value); } }
        public bool ResolvedTimeVaries { get { return Varies(r => r.ResolvedTime); } }
        public DateTime? CreatedTime { get; set; }
        public bool CreatedTimeVaries { get { return Varies(r => r.CreatedTime); } }
        public string Description { get; set; }
        public double Distance { get; set; }
        public int Priority { get { return m_priority; } set { m_priority = value; SetAll(r => r.Priority = value); } }
        public Point3D Center { get; set; }
        public ClashTestType TestType { get; set; }
        public SimulationType SimulationType { get; set; }
        public DateTime? SimulationStartTime { get; set; }
        public DateTime? SimulationEndTime { get; set; }
        public string SimulationName { get; set; }
        public bool SimulationEventNameVaries { get { return Varies(r => r.SimulationName); } }
        public ExternalLink ExternalLink { get; set; }
        public bool HasSavedViewpoint { get; set; }
        public bool HasRedlines { get; set; }
        public ClashResult RepresentativeResult { get { return Results.Select(r => r.RepresentativeResult).FirstOrDefault(r => r != null); } }
        public ModelItemCollection Selection1 { get { return Union(r => r.Selection1); } }
        public ModelItemCollection Selection2 { get { return Union(r => r.Selection2); } }
        public ModelItemCollection CompositeItemSelection1 { get { return Union(r => r.CompositeItemSelection1); } }
        public ModelItemCollection CompositeItemSelection2 { get { return Union(r => r.CompositeItemSelection2); } }

        private ModelItemCollection Union(Func<IClashResult, ModelItemCollection> items)
        {
            var all = new ModelItemCollection();
            foreach (var r in Results)
                foreach (var item in items(r))
                    if (!all.Contains(item))
                        all.Add(item);
            return all;
        }

        public override SavedItem CreateCopy()
        {
            var copy = (ClashResultGroup)base.CreateCopy();
            copy.m_status = m_status; copy.m_assigned = m_assigned; copy.m_approved_by = m_approved_by; copy.m_approved_time = m_approved_time;
            copy.m_resolved_by = m_resolved_by; copy.m_resolved_time = m_resolved_time; copy.m_priority = m_priority;
            copy.CreatedTime = CreatedTime; copy.Description = Description; copy.Distance = Distance; copy.Center = Center;
            copy.TestType = TestType; copy.HasSavedViewpoint = HasSavedViewpoint;
            return copy;
        }
    }
}
