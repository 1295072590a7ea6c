// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.SimulationTaskType, a task type (e.g. construct,
// demolish) with the statuses the simulation shows at its start, end, early/late and before the
// simulation starts; a saved item of the document's TimeLiner.
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class SimulationTaskType : SavedItem
    {
        internal sealed class Data
        {
            public SimulationStatus Start = new SimulationStatus();
            public SimulationStatus End = new SimulationStatus();
            public SimulationStatus Underrun = new SimulationStatus();
            public SimulationStatus Overrun = new SimulationStatus();
            public SimulationStatus SimulationStart = new SimulationStatus();
        }

        protected SimulationTaskType(ref NativeHandleInit init) : base(ref init) { }

        private SimulationTaskType(NativeHandleInit init) : base(ref init) { }

        public SimulationTaskType() : this(NewBlock(typeof(SimulationTaskType))) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new SimulationTaskType(ref reserved);
        }

        private Data Values { get { return TimelinerStates.Of<Data>(m_handle); } }

        public SimulationStatus StartStatus { get { return Values.Start; } }
        public SimulationStatus EndStatus { get { return Values.End; } }
        public SimulationStatus UnderrunStatus { get { return Values.Underrun; } }
        public SimulationStatus OverrunStatus { get { return Values.Overrun; } }
        public SimulationStatus SimulationStartStatus { get { return Values.SimulationStart; } }

        public new SimulationTaskType CreateCopy()
        {
            var copy = (SimulationTaskType)base.CreateCopy();
            var from = Values;
            var to = copy.Values;
            to.Start = from.Start.CreateCopy();
            to.End = from.End.CreateCopy();
            to.Underrun = from.Underrun.CreateCopy();
            to.Overrun = from.Overrun.CreateCopy();
            to.SimulationStart = from.SimulationStart.CreateCopy();
            return copy;
        }
    }
}
