using System;
using System.Text;

using PelvoTor.clr;

namespace PelvoTor.Gui.Utilities
{
	/// <summary>
	/// Interface to work around the linking order problem between this utility class and PelvoTor.API.dll.
	/// </summary>
	public interface IFileUnits
	{
		/// <summary>
		/// Gets the file units.
		/// </summary>
		/// <value>The units.</value>
		LcOaUnit.Linear Units { get; }
	}

	/// <summary>
	/// Unit Utility functions.
	/// </summary>
	public static class UnitUtils
	{
		/// <summary>
		/// Set by the host at start-up; null until then.
		/// </summary>
		private static IFileUnits m_units_iface;

		// Cached localised thousands separator.
		private static System.String m_local_thousand_sep = null;


		/// <summary>
		/// Gets or sets an interface to provide information to file units.
		/// </summary>
		/// <value>A FileUnitInterface.</value>
		/// <remarks>
		/// This is a hack to get around the linking order problems with PelvoTor.API.
		/// </remarks>
		public static IFileUnits FileUnitInterface
		{
			get { return m_units_iface; }
			set { m_units_iface = value; }
		}

		/// <summary>
		/// Gets the smallest step shown at the user's preferred number of decimal places.
		/// </summary>
		public static Double UserDecimalPlacesEpsilon
		{
			// Example: a preference of 3 decimal places gives 0.1^3 = 0.001.
			get
			{
				int places = LcOaUnitProps.GetDecimalPlacesPref();
				return Math.Pow(0.1, places);
			}
		}


		/// <summary>
		/// Print an angle given in degrees in the given display unit.
		/// </summary>
		/// <param name="v"></param>
		/// <param name="display_unit"></param>
		/// <returns>Localised String representing input parameter.</returns>
		public static String PrintLocalisedNumberAngular(Double v, LcOaUnit.Angular display_unit)
		{
			String r;

			// Convert (force convert to suitable display unit of no other provided)
			v = LcOaUnit.Convert(v, LcOaUnit.Angular.kDegrees, display_unit);

			LcOaUnit.PrettyPrint(v, display_unit, out r);

			return r;
		}
        ///<summary>
        /// Convert a given unitless number into angular form (e.g. degrees or radians)
        ///</summary>
        ///<param name="v">The angle.</param>
        ///<returns>The angull expressed as degrees or radians.</returns>
        public static string PrintLocalisedNumberAngular(double v)
        {
            String r;
            // The user's angular preference is read on every call, so a changed preference applies
            // at once.
            var disp = PelvoTor.clr.LcOaUnitProps.GetAngularUnitPref();

            // Convert (force convert to suitable display unit of no other provided)
            v = PelvoTor.clr.LcOaUnit.Convert(v, PelvoTor.clr.LcOaUnit.Angular.kDegrees, disp);

            PelvoTor.clr.LcOaUnit.PrettyPrint(v, disp, out r);

            return r;
        }
		/// <summary>
		/// Print a number in the locale format, converted to the given display unit.
		/// </summary>
		/// <param name="v">The scalar value</param>
		/// <param name="v_unit">The linear unit type the value is currently expressed in</param>
		/// <param name="display_unit">The linear unit type to display the value in</param>
		/// <returns>String representing input parameter.</returns>
		public static String PrintLocalisedNumber(Double v, LcOaUnit.Linear v_unit, LcOaUnit.Linear display_unit)
		{
			String r;

			// Convert (force convert to suitable display unit of no other provided)
			Double vc = LcOaUnit.Convert(v, v_unit, display_unit);

			LcOaUnit.PrettyPrint(vc, display_unit, out r);

			return r;
		}


		/// <summary>
		/// Print a number in the locale format, converted to the user's preferred linear unit.
		/// </summary>
		/// <param name="v">The scalar value</param>
		/// <param name="v_unit">The linear unit type the value is currently expressed in</param>
		/// <returns>String representing input parameter.</returns>
        public static string PrintLocalisedNumber(double v, LcOaUnit.Linear v_unit)
        {
            string r;

            // Convert (force convert to suitable display unit of no other provided)
            var vc = PelvoTor.clr.LcOaUnit.Convert(v, v_unit, PelvoTor.clr.LcOaUnitProps.GetLinearUnitPref());

            PelvoTor.clr.LcOaUnit.PrettyPrint(vc, PelvoTor.clr.LcOaUnitProps.GetLinearUnitPref(), out r);

            return r;
        }

		/// <summary>
		/// Read a localised locale formatted string into a scalar.
		/// </summary>
		/// <param name="str">The formatted string.</param>
		/// <param name="v_unit">The AngularUnit type to convert the value to.</param>
		/// <returns>The localised string converted to a double in the unit type given.</returns>
		public static Double ReadLocalisedNumber(String str, LcOaUnit.Angular v_unit, LcOaUnit.Angular disp_unit)
		{
			// Parse (this should take locales into account)
			Double v = ParseReplaceThousands(str);
			
			// Convert from disp_unit to internal
			if (v_unit != disp_unit)
			{
				// The parsed text is in the display unit; it is converted back to the caller's
				// working unit.
				return LcOaUnit.Convert(v, disp_unit, v_unit);
			}
			else
			{
				return v;
			}
		}

		 
		/// <summary>
		/// Read a localised locale formatted string into a scalar.
		/// </summary>
		/// <param name="str">The formatted string.</param>
		/// <param name="v_unit">The LinearUnit type to convert the value to.</param>
		/// <returns>The localised string converted to a double in the unit type given.</returns>
		public static Double ReadLocalisedNumber(String str, LcOaUnit.Linear v_unit, LcOaUnit.Linear disp_unit)
		{
			// Parse (this should take locales into account)
			Double v = ParseReplaceThousands(str);

			// Convert from disp_unit to internal
			if (v_unit != disp_unit)
			{
				return LcOaUnit.Convert(v, disp_unit, v_unit);
			}
			else
			{
				return v;
			}
		}
 		
		/// <summary>
		/// Strip the localised thousands separator from the string and parse it.
		/// </summary>
		/// <returns>The parsed double</returns>
		private static Double ParseReplaceThousands(String str)
		{
			if
			(
				String.IsNullOrEmpty(str)
			)
			{
				// Empty or null text reads as zero rather than failing.
				return 0;
			}

			// Cache on first do
			if (m_local_thousand_sep == null)
			{
				// Read once per process; a locale change after first use is not picked up.
				m_local_thousand_sep = LcUStringBufferFormat.GetLocalizedThousandSep();
			}

			// Replace Thousands separator (e.g. "," or "." or "")
			if (!String.IsNullOrEmpty(m_local_thousand_sep))
			{
				// Example: with "," as separator, "1,234.5" becomes "1234.5" before parsing.
				str = str.Replace(m_local_thousand_sep, "");
			}

			// Parse (this should take locales into account)
			Double v = LcOaUnit.ParseInput(str);

			// Parse failures propagate to the caller as exceptions.
			return v;
		}
	}
}
