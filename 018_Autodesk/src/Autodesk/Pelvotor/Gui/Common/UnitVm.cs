using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// View model of a value with units that a view edits: the value is held in the units it comes
    /// from, and a change raises Value.
    /// </summary>
    public abstract class UnitVm : BaseVM
    {
        private double m_value;

        protected UnitVm(string uid, bool compact)
            : base(uid)
        {
            m_compact = compact;
        }

        public double Value
        {
            get { return m_value; }
            set
            {
                if (m_value != value)
                {
                    m_value = value;
                    OnPropertyChanged(nameof(Value));
                }
            }
        }

        protected readonly bool m_compact;
    }

    /// <summary>An angle (radians).</summary>
    public class AngularUnitVm : UnitVm
    {
        public AngularUnitVm(string uid, bool compact = false)
            : base(uid, compact)
        {
        }
    }

    /// <summary>A length, or an area or volume for 2 or 3 dimensions, held in SourceUnits.</summary>
    public class LinearUnitVm : UnitVm
    {
        public LinearUnitVm(string uid, bool compact = false, int dimensions = 1)
            : base(uid, compact)
        {
            m_dimensions = dimensions;
        }

        protected readonly int m_dimensions;

        public Units SourceUnits { get; set; }
    }
}
