// Engine stand-in: host API clash test (Api.Clash): a group of results with its settings. The
// stand-in does no geometry: its results are the ones the document holds for it.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class ClashTest : GroupItem
    {
        private ClashTest(NativeHandleInit init) : base(ref init) { ClashItems.Register(this); }

        public ClashTest() : this(NewBlock(typeof(ClashTest))) { Guid = Guid.NewGuid(); }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return ClashItems.Find(reserved.Handle) ?? new ClashTest(reserved);
        }

        public ClashTestType TestType { get; set; }
        public string CustomTestName { get; set; } = "";
        public ClashTestStatus Status { get; set; }
        public double Tolerance { get; set; }
        public DateTime? LastRun { get; set; }
        public ClashSelection SelectionA { get; } = new ClashSelection();
        public ClashSelection SelectionB { get; } = new ClashSelection();
        public SimulationType SimulationType { get; set; }
        public SavedItemReference AnimatorSimulation { get; set; }
        public double SimulationStep { get; set; }
        public bool MergeComposites { get; set; }
        public int Priority { get; set; }
        public Assignee DefaultAssignee { get; set; } = new Assignee();
        public RuleCollection IgnoreRules { get; set; } = new RuleCollection();

        public SavedItem CreateCopyWithoutChildren()
        {
            var copy = (ClashTest)CreateCopy();
            copy.Children.Clear();
            return copy;
        }

        internal void CopySettingsFrom(ClashTest other)
        {
            DisplayName = other.DisplayName; TestType = other.TestType; CustomTestName = other.CustomTestName;
            Status = other.Status; Tolerance = other.Tolerance; LastRun = other.LastRun;
            SelectionA.CopyFrom(other.SelectionA); SelectionB.CopyFrom(other.SelectionB);
            SimulationType = other.SimulationType; AnimatorSimulation = other.AnimatorSimulation; SimulationStep = other.SimulationStep;
            MergeComposites = other.MergeComposites; Priority = other.Priority; DefaultAssignee = other.DefaultAssignee;
            IgnoreRules = other.IgnoreRules;
        }

        public override SavedItem CreateCopy()
        {
            var copy = (ClashTest)base.CreateCopy();
            copy.CopySettingsFrom(this);
            return copy;
        }
    }
}
