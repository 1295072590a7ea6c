// The program's own missing classes UnitVm, LinearUnitVm, AngularUnitVm, Point3DUnitVm, Vector3DUnitVm
// and Vector3DListUnitVm (no file held them), written from their callers (021's measure panel and civil
// alignment panel): view models of a value with units. A value is held in its source units (a length in
// the model's units, an angle in radians) and shown in the units the user chose (UnitWatcher's display
// units), as text with or without the unit.
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Common
{
    using PelvoTor.clr;

    public abstract class UnitVm : BaseVM
    {
        private double m_value;
        private bool m_enabled = true;
        private readonly Action<double> m_value_changed;

        protected UnitVm(string uid, bool compact, Action<double> valueChanged)
            : base(uid)
        {
            m_compact = compact;
            m_value_changed = valueChanged;
        }

        protected readonly bool m_compact;

        public bool IsEnabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>The value in its source units.</summary>
        public double Value
        {
            get { return m_value; }
            set
            {
                if (m_value.Equals(value))
                    return;
                m_value = value;
                OnPropertyChanged("Value");
                OnPropertyChanged("ConvertedValue");
                OnPropertyChanged("DisplayValue");
                if (m_value_changed != null)
                    m_value_changed(value);
            }
        }

        /// <summary>The value in the display units.</summary>
        public abstract double ConvertedValue { get; }

        /// <summary>The unit symbol shown after the value.</summary>
        protected abstract string UnitText { get; }

        /// <summary>The unit symbol of the display units (a speed's label adds "/s" to it).</summary>
        public string DisplayUnitsAbbreviation { get { return UnitText; } }

        /// <summary>The value in the display units as text, with its unit.</summary>
        public string DisplayValue { get { return ToString(true); } }

        public string ToString(bool withUnits)
        {
            string text;
            Print(ConvertedValue, out text);
            return withUnits && !string.IsNullOrEmpty(UnitText) ? text + " " + UnitText : text;
        }

        protected abstract void Print(double value, out string text);

        public override string ToString()
        {
            return DisplayValue;
        }
    }

    /// <summary>A length, or an area or volume for 2 or 3 dimensions, held in SourceUnits (the model's units unless set).</summary>
    public class LinearUnitVm : UnitVm
    {
        private readonly int m_power;
        private Units? m_source_units;

        public LinearUnitVm(string uid, bool compact = false, int? dimensions = null, Action<double> valueChanged = null)
            : base(uid, compact, valueChanged)
        {
            m_power = dimensions ?? 1;
        }

        public Units SourceUnits
        {
            get { return m_source_units ?? UnitWatcher.LinearFileUnits; }
            set { m_source_units = value; }
        }

        public Units DisplayUnits { get { return UnitWatcher.LinearDisplayUnits; } }

        public override double ConvertedValue
        {
            get { return LcOaUnit.Convert(Value, SourceUnits, DisplayUnits, m_power); }
        }

        protected override string UnitText
        {
            get
            {
                string abbreviation;
                LcOaUnit.GetUnitAbbreviation(DisplayUnits, LcOaUnitProps.GetLinearFormatPref(), out abbreviation);
                return m_power == 2 ? abbreviation + "\u00b2" : m_power == 3 ? abbreviation + "\u00b3" : abbreviation;
            }
        }

        protected override void Print(double value, out string text)
        {
            LcOaUnit.PrettyPrint(value, DisplayUnits, out text);
        }
    }

    /// <summary>An angle, held in radians.</summary>
    public class AngularUnitVm : UnitVm
    {
        public AngularUnitVm(string uid, bool compact = false, Action<double> valueChanged = null)
            : base(uid, compact, valueChanged)
        {
        }

        public LcOaUnit.Angular DisplayUnits { get { return UnitWatcher.AngularDisplayUnits; } }

        public override double ConvertedValue
        {
            get { return LcOaUnit.Convert(Value, LcOaUnit.Angular.eRADIANS, DisplayUnits); }
        }

        protected override string UnitText
        {
            get
            {
                string abbreviation;
                LcOaUnit.GetUnitAbbreviation(DisplayUnits, LcOaUnitProps.GetAngularFormatPref(), out abbreviation);
                return abbreviation;
            }
        }

        protected override void Print(double value, out string text)
        {
            LcOaUnit.PrettyPrint(value, DisplayUnits, out text);
        }
    }

    /// <summary>A point in the model's units: its three coordinates as lengths.</summary>
    public class Point3DUnitVm : BaseVM
    {
        private bool m_enabled = true;

        public Point3DUnitVm(bool compact)
            : base("Point3DUnitVm")
        {
            X = new LinearUnitVm("X", compact, null, v => OnCoordinateChanged());
            Y = new LinearUnitVm("Y", compact, null, v => OnCoordinateChanged());
            Z = new LinearUnitVm("Z", compact, null, v => OnCoordinateChanged());
        }

        public LinearUnitVm X { get; private set; }
        public LinearUnitVm Y { get; private set; }
        public LinearUnitVm Z { get; private set; }

        public bool IsEnabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                X.IsEnabled = Y.IsEnabled = Z.IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>The point in the model's units.</summary>
        public Point3D Value
        {
            get { return new Point3D(X.Value, Y.Value, Z.Value); }
            set
            {
                m_setting = true;
                try
                {
                    X.Value = value.X;
                    Y.Value = value.Y;
                    Z.Value = value.Z;
                }
                finally
                {
                    m_setting = false;
                }
                OnPropertyChanged("Value");
            }
        }

        private bool m_setting;

        private void OnCoordinateChanged()
        {
            if (!m_setting)
                OnPropertyChanged("Value");
        }
    }

    /// <summary>A vector in the model's units (named by the measure panel).</summary>
    public class Vector3DUnitVm
    {
    }

    /// <summary>A list of vectors in the model's units (named by the measure panel).</summary>
    public class Vector3DListUnitVm
    {
    }
}
