// The program's own missing class UnitWatcher (no file held it), written from its callers (float
// commands, numeric spin and text boxes, 018's and 021's unit-aware controls, 027's clash results):
// the units the open model's values are held in and the units the user reads them in, the text for
// a value in those units and back, and one event when the units change.
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui
{
    using PelvoTor.clr;
    /// <summary>
    /// Unit state of the open model and of the user's display preferences.
    /// Angles are held in degrees (UnitUtils converts from degrees); lengths in the document's units.
    /// </summary>
    public static partial class UnitWatcher
    {
        private static EventHandler s_units_changed;

        /// <summary>
        /// Raised when the open model's units change; the watch on the document is taken while
        /// anyone listens.
        /// </summary>
        public static event EventHandler UnitsChanged
        {
            add
            {
                if (s_units_changed == null)
                    Application.MainDocument.UnitsChanged += OnDocumentUnitsChanged;
                s_units_changed += value;
            }
            remove
            {
                s_units_changed -= value;
                if (s_units_changed == null)
                    Application.MainDocument.UnitsChanged -= OnDocumentUnitsChanged;
            }
        }

        private static void OnDocumentUnitsChanged(object sender, EventArgs e)
        {
            EventHandler handler = s_units_changed;
            if (handler != null)
                handler(null, e);
        }

        /// <summary>Units the model's lengths are held in.</summary>
        public static Units LinearFileUnits
        {
            get { return Application.MainDocument.Units; }
        }

        /// <summary>Units the user reads lengths in.</summary>
        public static Units LinearDisplayUnits
        {
            get { return (Units)LcOaUnitProps.GetLinearUnitPref(); }
        }

        /// <summary>Units the model's angles are held in.</summary>
        public static LcOaUnitAngular AngularFileUnits
        {
            get { return LcOaUnitAngular.eRADIANS; }
        }

        /// <summary>Units the user reads angles in.</summary>
        public static LcOaUnitAngular AngularDisplayUnits
        {
            get { return LcOaUnitProps.GetAngularUnitPref(); }
        }

        /// <summary>The user's decimal places preference.</summary>
        public static int NumDecimalPlaces
        {
            get { return LcOaUnitProps.GetDecimalPlacesPref(); }
        }

        public static string LinearUnitAbbreviation
        {
            get
            {
                string unit;
                LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(), LcOaUnitProps.GetLinearFormatPref(), out unit);
                return unit;
            }
        }

        public static string AngularUnitAbbreviation
        {
            get
            {
                string unit;
                LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetAngularUnitPref(), LcOaUnitProps.GetAngularFormatPref(), out unit);
                return unit;
            }
        }

        /// <summary>A plain number as text, with the user's decimal places.</summary>
        public static string ValueToString(double value)
        {
            return LcUStringBufferFormat.FormatLocalizedFloat(value, NumDecimalPlaces);
        }

        /// <summary>A length already in display units as text.</summary>
        public static string LinearDisplayValueToString(double value)
        {
            string text;
            LcOaUnit.PrettyPrint(value, LinearDisplayUnits, out text);
            return text;
        }

        /// <summary>An angle already in display units as text.</summary>
        public static string AngularDisplayValueToString(double value)
        {
            string text;
            LcOaUnit.PrettyPrint(value, AngularDisplayUnits, out text);
            return text;
        }

        /// <summary>A length in file units as text in display units.</summary>
        public static string LinearValueToString(double value)
        {
            return UnitUtils.PrintLocalisedNumber(value, LinearFileUnits, LinearDisplayUnits);
        }

        /// <summary>Text typed in display units read as a length in display units.</summary>
        public static double StringToLinearDisplayValue(string text)
        {
            return UnitUtils.ReadLocalisedNumber(text, LinearDisplayUnits, LinearDisplayUnits);
        }

        /// <summary>Text typed in display units read as an angle in display units.</summary>
        public static double StringToAngularDisplayValue(string text)
        {
            return UnitUtils.ReadLocalisedNumber(text, AngularDisplayUnits, AngularDisplayUnits);
        }

        /// <summary>Text read as a plain number.</summary>
        public static double StringToValue(string text)
        {
            return LcOaUnit.ParseInput(text);
        }
    }
}
