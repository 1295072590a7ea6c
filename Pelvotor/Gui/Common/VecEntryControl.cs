/*
 * Presents three numeric boxes as one Vector3D whose text is read and written according to a mode.
 * The mode is plain numbers, linear values shown in a display unit against a world unit, or
 * angular values shown in a chosen angular unit against degrees. The SetUnits methods and
 * UpdateModeAs switch the mode and the unit label, but only the linear switch re-expresses text
 * already entered. Edits in any box raise OnEntryControlChanged for controls built through
 * CreateFromExisting. Axis and colour captions are loaded from resources once and cached in static
 * arrays.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;

using AppRes = Autodesk.Pelvotor.Api.Application.Resources;

namespace Autodesk.Pelvotor.Gui.Common
{
    using PelvoTor.clr;
    public class VecEntryControl : MultiEntryControlT<LogNumericBox>
    {
		public enum eBarMode
        {
			NoScale,
			Linear,
			Angular
        }
        public VecEntryControl ()
            : base (3)
        {
		    InternalSpacing = false;
        }

        public Autodesk.Pelvotor.Api.Vector3D Value
        {
            get
            {
				double[] outvec = new double[3];
				// The mode is read once so that all three components use the same conversion.
				eBarMode mode = this.BarMode;

		        for (int idx = 0; idx != 3; ++idx)
		        {
			        double val = 0.0;
			        switch (mode)
			        {
				        case eBarMode.NoScale:
					        // A box that fails to parse leaves val at 0, so bad text reads as a
					        // zero component.
					        double.TryParse ( this.Controls[ idx ].Text, out val);
                        break;

				        case eBarMode.Linear:
					        // Linear text is interpreted through both the world and display units,
					        // and angular text through degrees and the chosen angular unit.
					        val = UnitUtils.ReadLocalisedNumber (this.Controls[(int)idx].Text, m_world_unit, m_display_unit);
					        break;

				        case eBarMode.Angular:
					        val = UnitUtils.ReadLocalisedNumber (this.Controls[(int)idx].Text, LcOaUnitAngular.eDEGREES, m_angular_unit);
					        break;
			        }

			        outvec[idx] = val;
		        }
		        
				return new Vector3D (outvec[0], outvec[1], outvec[2]);
            }

            set
            {
				eBarMode mode = this.BarMode;

		        Vector3D invec = value;
		        for (int comp = 0; comp != 3; ++comp)
		        {
			        double val = invec[(int)comp];
			        string str = "";

			        switch (mode)
			        {
				        case eBarMode.NoScale:
					        str = val.ToString ();
					        break;

				        case eBarMode.Linear:
					        str = UnitUtils.PrintLocalisedNumber (val, m_world_unit);
					        break;

				        case eBarMode.Angular:
					        str = UnitUtils.PrintLocalisedNumberAngular (val);
					        break;
			        }

			        this.Controls[ (int) comp ].Text = str;
				}
			}
        }
        
		public eBarMode BarMode
        {
			get
			{
				// Until a SetUnits or SetNoUnits call, this is NoScale, the enum's default value.
				return m_bar_mode;
			}
        }

        /// <summary>
        /// Null entries are replaced in the caller's own arrays; labels is indexed up to the length
        /// of controls, so it must be at least as long.
        /// </summary>
        public static VecEntryControl CreateFromExisting (LogNumericBox[] controls, LogLabel[] labels, LogLabel units)
        {
			for (int idx = 0; idx != controls.Length; ++idx)
			{
				if (controls[idx] == null)
				{
					controls[idx] = new LogNumericBox ();
				}
			}
			for (int idx = 0; idx != controls.Length; ++idx)
			{
				if (labels[idx] == null)
				{
					labels[idx] = new LogLabel ();
				}
			}
			if (units == null)
			{
				units = new LogLabel ();
			}
            
			return new VecEntryControl (controls, labels, units);
        }

		public bool UseFileUnits
		{
			get
			{
				return m_use_file_units;
			}
			set
			{
				m_use_file_units = value;
			}
		}

		protected VecEntryControl (LogNumericBox[] controls, LogLabel[] captions, LogLabel unit_label)
            : base (controls, captions, unit_label)
        {
			foreach (LogNumericBox control in controls)
			{
				// Each edit in any box raises OnEntryControlChanged, with this control as the
				// parent.
				control.TextChanged += this.OnTextChanged;
			}
		}

		private void OnTextChanged (string text)
		{
			if (null != OnEntryControlChanged)
			{
				OnEntryControlChanged (this);
            }
		}
        
		public delegate void LogBoxChanged (VecEntryControl parent);
        public event LogBoxChanged OnEntryControlChanged;

        public void Clear()
        {
            foreach (var ctrl in Controls)
            {
                ctrl.Text = "";
            }
        }
		    
		public static Vector3D ParseVec (LogNumericBox[] controls)
		{
			double[] outvec = new double[3];
			for (int idx = 0; idx != 3; ++idx)
			{
				// Reads only the first three boxes, so at least three are required.
				controls[(int)idx].TryParseValue (out double val);
				outvec[idx] = val;
			}
			return new Vector3D (outvec[0], outvec[1], outvec[2]);
		}

		public static string[] XYZLabels
		{
			get
			{
				return GetLabels ("", ref s_XYZLabels);
			}
		}
		public static string[] cXYZLabels
		{
			get
			{
				return GetLabels ("c", ref s_cXYZLabels);
			}
		}
		public static string[] oXYZLabels
		{
			get
			{
				return GetLabels ("o", ref s_oXYZLabels);
			}
		}
        public static string[] RGBLabels
        {
            get
            {
                if (s_oRGBLabels == null)
                {
                    s_oRGBLabels = new string[3];
                    s_oRGBLabels[ 0 ] = AppRes.GetStringSafe ("GenericGUI_Color_r");

                    s_oRGBLabels[ 1 ] = AppRes.GetStringSafe ("GenericGUI_Color_g");

                    s_oRGBLabels[ 2 ] = AppRes.GetStringSafe ("GenericGUI_Color_b");
                }
                return s_oRGBLabels;
            }
        }
        public static string[] BlankLabels
        {
            get
            {
                if (s_blankLabels == null)
                {
                    s_blankLabels = new string[3];
                    s_blankLabels[0] = " ";
                    s_blankLabels[1] = " ";
                    s_blankLabels[2] = " ";
                }
                return s_blankLabels;
            }
        }

		public void SetUnitsLinear (Units unit)
		{
			// The world unit is metres unless UseFileUnits, which defaults to true, selects the
			// file's linear units.
			Units world_unit = Autodesk.Pelvotor.Api.Units.Meters;
			if (UseFileUnits)
			{
				world_unit = UnitWatcher.LinearFileUnits;
            }
			// When already linear with the same display and world units, nothing changes and the
			// text is not rewritten.
			if (m_bar_mode == eBarMode.Linear && m_display_unit == unit && world_unit == m_world_unit)
			{
				return;
			}
			
			m_world_unit = world_unit;

			Vector3D prev = null;
			// The old value is read before the mode or display unit changes so it is parsed under the
			// old mode and unit and then rewritten as linear text in the new unit.
			if (m_bar_mode != eBarMode.Linear || m_display_unit != unit)
			{
				prev = this.Value;
			}
            
			// The label shows the abbreviation in the user's linear format preference.
			LcOaUnit.GetUnitAbbreviation (unit, LcOaUnitProps.GetLinearFormatPref (), out string str);
			this.Units = str;
			m_display_unit = unit;
			m_bar_mode = eBarMode.Linear;
            
			if (prev != null)
			{
				this.Value = prev;
			}
		}

		public void SetUnitsAngular (LcOaUnitAngular unit)
		{
			// Unlike the linear switch, the entered text is left as it is and is then read in the
			// new angular unit.
			LcOaUnit.GetUnitAbbreviation (unit, LcOaUnitProps.GetAngularFormatPref (), out string str);
			this.Units = str;
			m_angular_unit = unit;
			m_bar_mode = eBarMode.Angular;
		}
		public void SetNoUnits ()
        {
			this.Units = "";
			m_bar_mode = eBarMode.NoScale;
		}

		public bool HasValidEntry ()
		{
            foreach (LogNumericBox ctrl in this.Controls)
            {
                // An empty or unparsable box fails the whole check, and parsing here ignores the
                // mode's units.
                if ( !double.TryParse (ctrl.Text, out double val))
                {
                    return false;
                }
            }
		    return true;
		}

		public void UpdateUnits ()
        {
			// Reapplies the current mode with the user's current unit preferences, for example
			// after those preferences change.
			UpdateModeAs (this.BarMode);
		}

		public void UpdateModeAs (eBarMode mode)
        {
			switch (mode)
			{
				case eBarMode.NoScale:
					SetNoUnits ();
					break;

				case eBarMode.Angular:
					SetUnitsAngular (LcOaUnitProps.GetAngularUnitPref ());
					break;

				case eBarMode.Linear:
					SetUnitsLinear ((Units)LcOaUnitProps.GetLinearUnitPref ());
					break;
			}
		}

		private static string[] GetLabels (string prefix, ref string[] into)
		{
			if (into == null)
			{
				into = new string[3];
				// The prefix is spliced into the key, so prefix c reads GenericGUI_Axis_cX, cY and
				// cZ; the array is filled once, then returned on every later call.
				into[ 0 ] = AppRes.GetStringSafe( "GenericGUI_Axis_" + prefix + "X" );
				into[ 1 ] = AppRes.GetStringSafe( "GenericGUI_Axis_" + prefix + "Y" );
				into[ 2 ] = AppRes.GetStringSafe( "GenericGUI_Axis_" + prefix + "Z" );
			}
			return into;
		}

        private bool m_use_file_units = true;
        private eBarMode m_bar_mode;
		private Units m_display_unit;
		private Units m_world_unit;
		private LcOaUnitAngular m_angular_unit;
        private static string[] s_XYZLabels;
        private static string[] s_cXYZLabels;
        private static string[] s_oXYZLabels;
        private static string[] s_oRGBLabels;
        private static string[] s_blankLabels;
    }
}
