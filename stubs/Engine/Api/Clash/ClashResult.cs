// Engine stand-in: host API clash result (Api.Clash), a saved item of a test. The engine's clash
// detection is not here: a result holds the clashing items and values the caller set on it.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class ClashResult : SavedItem, IClashResult
    {
        private ClashResult(NativeHandleInit init) : base(ref init) { ClashItems.Register(this); }

        public ClashResult() : this(NewBlock(typeof(ClashResult))) { Guid = Guid.NewGuid(); }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return ClashItems.Find(reserved.Handle) ?? new ClashResult(reserved);
        }

        public ClashResultStatus Status { get; set; }
        public Assignee AssignedTo { get; set; }
        public bool AssignedToVaries { get { return false; } }
        public Assignee ApprovedBy { get; set; }
        public bool ApprovedByVaries { get { return false; } }
        public DateTime? ApprovedTime { get; set; }
        public bool ApprovedTimeVaries { get { return false; } }
        public Assignee ResolvedBy { get; set; }
        public bool ResolvedByVaries { get { return false; } }
        public DateTime? ResolvedTime { get; set; }
        public bool ResolvedTimeVaries { get { return false; } }
        public DateTime? CreatedTime { get; set; }
        public bool CreatedTimeVaries { get { return false; } }
        public string Description { get; set; }
        public double Distance { get; set; }
        public int Priority { get; set; }
        public Point3D Center { get; set; }
        public ClashTestType TestType { get; set; }
        public SimulationType SimulationType { get; set; }
        public DateTime? SimulationStartTime { get; set; }
        public DateTime? SimulationEndTime { get; set; }
        public string SimulationName { get; set; }
        public bool SimulationEventNameVaries { get { return false; } }
        public ExternalLink ExternalLink { get; set; }
        public bool HasSavedViewpoint { get; set; }
        public bool HasRedlines { get; set; }
        public ModelItem Item1 { get; set; }
        public ModelItem Item2 { get; set; }
        public ModelItem CompositeItem1 { get { return Item1; } }
        public ModelItem CompositeItem2 { get { return Item2; } }
        public ClashResult RepresentativeResult { get { return this; } }
        public ModelItemCollection Selection1 { get { return Items(Item1); } }
        public ModelItemCollection Selection2 { get { return Items(Item2); } }
        public ModelItemCollection CompositeItemSelection1 { get { return Items(CompositeItem1); } }
        public ModelItemCollection CompositeItemSelection2 { get { return Items(CompositeItem2); } }

        private static ModelItemCollection Items(ModelItem item)
        {
            var items = new ModelItemCollection();
            if (item != null)
                items.Add(item);
            return items;
        }

        public override SavedItem CreateCopy()
        {
            var copy = (ClashResult)base.CreateCopy();
            copy.Status = Status; copy.AssignedTo = AssignedTo; copy.ApprovedBy = ApprovedBy; copy.ApprovedTime = ApprovedTime;
            copy.ResolvedBy = ResolvedBy; copy.ResolvedTime = ResolvedTime; copy.CreatedTime = CreatedTime;
            copy.Description = Description; copy.Distance = Distance; copy.Priority = Priority; copy.Center = Center;
            copy.TestType = TestType; copy.SimulationType = SimulationType; copy.SimulationStartTime = SimulationStartTime;
            copy.SimulationEndTime = SimulationEndTime; copy.SimulationName = SimulationName; copy.ExternalLink = ExternalLink;
            copy.HasSavedViewpoint = HasSavedViewpoint; copy.HasRedlines = HasRedlines; copy.Item1 = Item1; copy.Item2 = Item2;
            return copy;
        }
    }
}
