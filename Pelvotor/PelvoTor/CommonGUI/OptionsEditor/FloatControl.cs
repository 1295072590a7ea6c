using System;
using System.Drawing;
using System.Windows.Forms;
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;

namespace PelvoTor.CommonGUI.OptionsEditor
{
	/// <summary>
	/// Implements and edit control suitable for an <b>LcUDataFloatP</b>.
	/// </summary>
	public class FloatControl : OptionDataHandle<LogNumericTextBox>, IFocusedControl
	{
		/// <summary>
		/// Defaults leave the range open until Refresh reads a range from the option set;
		/// CommitSelection clamps to these.
		/// </summary>
		private double m_max = double.MaxValue;
		private double m_min = double.MinValue;

		/// <summary>
		/// Constructor.
		/// </summary>
		public FloatControl(Option data, CreateSettings settings)
			: base(data, settings)
		{
			MakeFocusable(this);

			// Hard code to display width based on string length. We don't care
			// about localization of digits here, that will be handled within
			// numeric text box.
			LogNumericTextBox text_box = MyControl;
			// The measured width is cached in a static, so the text is measured once per process
			// and shared by every float control.
			if (s_float_width == 0)
			{
				Font font = DisplaySettings.DialogFont;
				// The sample string stands for a sign, a point and sixteen digits; only its
				// rendered width in the dialog font is used.
				Size size = TextRenderer.MeasureText("-0.8888888888888888", font);
				s_float_width = size.Width;
			}
			text_box.Size = new Size(s_float_width, text_box.Size.Height);
		}

		/// <summary>
		/// Returns whether this control should be stretched to fit the whole width
		/// of a row of the options editor.
		/// </summary>
		public override bool ShouldStretch()
		{
			return false;
		}

		/// <summary>
		/// Refreshes this control.
		/// </summary>
		public override void Refresh(
			CreateSettings		settings,
			RefreshState		stateSettings)
		{
			// Values are stored in radians or meters; Refresh converts them to the user's
			// preferred unit for display, and Parse converts the typed text back.
			LcUOptionSet	set             = Option.GetParentSet(settings.Lock);
			LcUData			var             = Option.GetAsData(settings.Lock, stateSettings);
			double			val             = var.GetSafeAnyFloat();
			string			unitDescriptor  = "";
			string			unitAbbreviation= "";

			switch (var.GetType())
			{
				case LcUData.Type.DATA_ANGULAR_P:
				{
					// Convert from radians using unit prefs
					LcOaUnit.Angular unit = LcOaUnitProps.GetAngularUnitPref();
					LcOaUnit.Angular format = LcOaUnitProps.GetAngularFormatPref();
					LcOaUnit.GetUnitAbbreviation(unit, format, out unitAbbreviation);
					val = LcOaUnit.Convert(val, LcOaUnit.Angular.LC_OA_UNIT_ANG_RADIAN, unit);
					LcOaUnit.PrettyPrint(val, unit, out unitDescriptor);
					break;
				}
				case LcUData.Type.DATA_LINEAR_P:
				{
					// Convert from meters using unit prefs
					LcOaUnit.Linear unit = LcOaUnitProps.GetLinearUnitPref();
					LcOaUnit.Linear format = LcOaUnitProps.GetLinearFormatPref();
					LcOaUnit.GetUnitAbbreviation(unit, format, out unitAbbreviation);
					val = LcOaUnit.Convert(
						val,
						LcOaUnit.Linear.LC_OA_UNIT_LIN_METER,
						unit);

					LcOaUnit.PrettyPrint(val, unit, out unitDescriptor);
					break;
				}
				case LcUData.Type.DATA_FLOAT_P:
				{
					unitDescriptor = val.ToString();
					break;
				}
			}

			// Refresh the unit prefs in the option description, if present.
			if (stateSettings != null && !string.IsNullOrEmpty(unitAbbreviation))
			{
				string str = Option.GetUserName(settings.Lock);
				// A label with a {0} placeholder takes the abbreviation in place; any other label
				// gets a formatted unit suffix appended after a space.
				if (str.IndexOf("{0}") != -1)
				{
					stateSettings.Label = string.Format(str, unitAbbreviation);
				}
				else
				{
					// Both resource strings are loaded together on first use and cached in statics
					// for all instances.
					if (null == s_units_format)
					{
						s_units_format = NWString.GetResString("RoamerGUI_UnitSuffix");
						s_velocity_format = NWString.GetResString("RoamerGUI_OptionLinearSpeedUnits");
					}
					
					string class_name = Option.GetClassName(settings.Lock);
					// Options of class "velocity" use a speed format around the abbreviation
					// instead of the plain unit suffix.
					if (!string.IsNullOrEmpty(class_name) && class_name == "velocity")
					{
						unitAbbreviation = string.Format(s_velocity_format, unitAbbreviation);
					}
					else
					{
						unitAbbreviation = string.Format(s_units_format, unitAbbreviation);
					}
					
					stateSettings.Label = str + " " + unitAbbreviation;
				}
			}
		
			MyControl.Text = unitDescriptor;

			// Get the range for the value.
			LcUData min = new LcUData();
			LcUData max = new LcUData();
			// If the set reports no range, m_min and m_max keep their previous values, or the open
			// defaults on first refresh.
			if (set.GetRange(Option.Index, min, max))
			{
				m_min = min.GetSafeAnyFloat();
				m_max = max.GetSafeAnyFloat();
			}
		}

		/// <summary>
		/// Hard coded submit method including value checking and conversion. If
		/// the text is invalid, it is ignored.
		/// </summary>
		public static bool Submit(
			Option opt, ChangeManager manager,
			string text, LcUOptionLock olock)
		{
			// Without explicit bounds, the range is that of float, not double, so a parsed double
			// outside float's range is clamped to it.
			return Submit(
				opt,
				manager,
				text,
				olock,
				float.MinValue,
				float.MaxValue);
		}

		/// <summary>
		/// Hard coded submit method including value checking and conversion. If
		/// the text is invalid, it is ignored.
		/// </summary>
		public static bool Submit(
			Option opt, ChangeManager manager,
			string text, LcUOptionLock olock,
			double lowBound, double highBound)
		{
			// Text that fails to parse leaves the option unchanged and returns false; only
			// FormatException and OverflowException are caught here.
			bool ok = false;
			try
			{
				LcUData var = opt.GetAsData(olock);
				double val = Parse(text, var.GetType());

				// Clamp the value to the range.
				if (val > highBound)
				{
					val = highBound;
				}
				else
				if (val < lowBound)
				{
					val = lowBound;
				}
			
				switch (var.GetType())
				{
					case LcUData.Type.DATA_FLOAT_P:
					{
						var.SetFloat(val);
						break;
					}
					case LcUData.Type.DATA_ANGULAR_P:
					{
						var.SetAngularFloat(val);
						break;
					}
					case LcUData.Type.DATA_LINEAR_P:
					{
						var.SetLinearFloat(val);
						break;
					}
				}
				// The result is true only when the change manager accepts the new value.
				ok = manager.SetDataAt(opt, var);
			}
			catch(System.FormatException)
			{}
			catch(System.OverflowException)
			{}
			return ok;
		}

		/// <summary>
		/// Parses the text based on the type.
		/// </summary>
		protected static double Parse(string text, LcUData.Type type)
		{
			switch (type)
			{
				case (LcUData.Type.DATA_ANGULAR_P):
				{
					// The number is read in the user's preferred angular unit and returned in
					// radians, for example 180 in degrees becomes about 3.14159.
					double val = LcOaUnit.ParseInput(text);
					LcOaUnit.Angular unit = LcOaUnitProps.GetAngularUnitPref();
					return LcOaUnit.Convert(val, unit, LcOaUnit.Angular.LC_OA_UNIT_ANG_RADIAN);
				}
				case (LcUData.Type.DATA_FLOAT_P):
				{
					return double.Parse(text);
				}
				case (LcUData.Type.DATA_LINEAR_P):
				{
					LcOaUnit.Linear unit = LcOaUnitProps.GetLinearUnitPref();
					double local = LcOaUnit.ParseInput(text);
					local = LcOaUnit.Convert(local, unit, LcOaUnit.Linear.LC_OA_UNIT_LIN_METER);
					return local;
				}
			}
			// Any data type other than the three float kinds ends up here; Submit does not catch
			// this exception, so it reaches the caller.
			throw new Exception("Not float");
		}

		bool IFocusedControl.CommitSelection()
		{
			using (LcUOptionLock theLock = new LcUOptionLock())
			{
				bool ok = false;
				ok = Submit(Option, ChangeManager, MyControl.Text, theLock, m_min, m_max);
				// A failed commit marks this control invalid, and a successful one clears the
				// mark.
				ChangeManager.SetIsInvalid(this, !ok);
				return ok;
			}
		}
		
		/// <summary>
		/// Width haven't been checked and localized.
		/// </summary>
		private static int s_float_width = 0;
		
		private static string s_units_format = null;
		private static string s_velocity_format = null;
	}
}
