// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.SimulationAppearance, a named look (colour and
// transparency) the simulation gives items; a saved item of the document's TimeLiner.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class SimulationAppearance : SavedItem
    {
        internal sealed class Data
        {
            public double R, G, B;
            public double Transparency;
        }

        protected SimulationAppearance(ref NativeHandleInit init) : base(ref init) { }

        private SimulationAppearance(NativeHandleInit init) : base(ref init) { }

        public SimulationAppearance() : this(NewBlock(typeof(SimulationAppearance))) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new SimulationAppearance(ref reserved);
        }

        private Data Values { get { return TimelinerStates.Of<Data>(m_handle); } }

        public Color Color
        {
            get { var v = Values; return new Color(v.R, v.G, v.B); }
            set { var v = Values; v.R = value.R; v.G = value.G; v.B = value.B; }
        }

        public double Transparency
        {
            get { return Values.Transparency; }
            set { Values.Transparency = value; }
        }

        public new SimulationAppearance CreateCopy()
        {
            var copy = (SimulationAppearance)base.CreateCopy();
            var from = Values;
            var to = copy.Values;
            to.R = from.R; to.G = from.G; to.B = from.B;
            to.Transparency = from.Transparency;
            return copy;
        }
    }
}
