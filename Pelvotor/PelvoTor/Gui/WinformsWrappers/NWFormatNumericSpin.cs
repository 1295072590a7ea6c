using System;
using System.Windows.Forms;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Utilities;
using PelvoTor.Gui.Events;
using PelvoTor.clr;
using PelvoTor.Gui.Logic;
using System.Runtime.CompilerServices;

namespace PelvoTor.Gui.WinformsWrappers
{
    /// <summary>
    /// Winforms version of the LogFormattedNumeric object
    /// <seealso cref="LogFormattedNumeric"/>.
    /// </summary>
    public class NWFormatNumericSpin : NumericUpDown
    {
        /// <summary>
        /// True between BeginEditPreferences and EndEditPreferences to hold back reformatting.
        /// </summary>
        private bool m_updating = false;
        private eUnitType m_mode = eUnitType.None;
        private LcOaUnit.Linear m_linear_working;
        private LcOaUnit.Linear m_linear_display;
        private LcOaUnit.Angular m_angular_working = LcOaUnit.Angular.kDegrees;
        private LcOaUnit.Angular m_angular_display = LcOaUnit.Angular.kDegrees;

        public NWFormatNumericSpin()
        {
        }

        /// <summary>
        /// Parse the string as a localised double.
        /// </summary>
        private void ParseText()
        {
            // The input is validated on every key press, so that the Text and Value
            // stay synchronised before a value change.
            try
            {
                // Sanity checks - Debug doesn't really care but Retail can crash rather than faulting
                if (!String.IsNullOrEmpty(Text) && !(Text.Length == 1 && Text == "-"))
                {
                    switch (Mode)
                    {
                        case eUnitType.None:
                            {
                                Double d = 0;
                                // Plain numbers are read with the current culture and silently
                                // ignored if invalid, keeping the old Value.
                                if (double.TryParse(Text, out d))
                                {
                                    // Clamped first because assigning Value outside
                                    // Minimum..Maximum throws.
                                    Value = Constrain(Convert.ToDecimal(d));
                                }
                                break;
                            }
                        case eUnitType.Linear:
                            {
                                // Read in the display unit, then stored in the working unit.
                                Value = Constrain(Convert.ToDecimal(UnitUtils.ReadLocalisedNumber(Text, LinearWorkingUnit, LinearDisplayUnit)));
                                break;
                            }
                        case eUnitType.Angular:
                            {
                                Value = Constrain(Convert.ToDecimal(UnitUtils.ReadLocalisedNumber(Text, AngularWorkingUnit, AngularDisplayUnit)));
                                break;
                            }
                    }
                }
            }
            catch
            {
                // exceptions just from conversions.. pointless doing anything but happens quite a lot
            }
            finally
            {
                // Always cleared, so the same typed text is not parsed a second time.
                UserEdit = false;
            }
        }

        /// <summary>
        /// Return the formatted text from the given value.
        /// </summary>
        private string GetFormattedText(decimal inputVal)
        {
            string output = string.Empty;

            switch (Mode)
            {
                case eUnitType.None:
                    output = Convert.ToDouble(inputVal).ToString();
                    break;
                case eUnitType.Linear:
                    output = UnitUtils.PrintLocalisedNumber(Convert.ToDouble(inputVal), LinearWorkingUnit, LinearDisplayUnit);
                    break;
                case eUnitType.Angular:
                    // Converted from the working unit to degrees, which the printer converts to the display unit.
                    output = UnitUtils.PrintLocalisedNumberAngular(LcOaUnit.Convert(Convert.ToDouble(inputVal), AngularWorkingUnit, LcOaUnit.Angular.kDegrees), AngularDisplayUnit);
                    break;
            }

            return output;
        }

        public override void UpButton()
        {
            //parse text before increment - that way the increment works on a known base
            if (UserEdit)
            {
                ParseText();
            }

            // Increment is applied to the just-parsed value in the working unit, not to the
            // displayed text.
            base.UpButton();
        }

        public override void DownButton()
        {
            //parse text before increment - that way the increment works on a known base
            if (UserEdit)
            {
                ParseText();
            }

            base.DownButton();
        }

        protected override void ValidateEditText()
        {
            ParseText();
            // The text is rewritten from Value so the shown text and the stored number match.
            UpdateEditText();
        }

        protected override void UpdateEditText()
        {
            if (UserEdit)
            {
                ParseText();
            }

            // if the text is only a minus sign, the user is about to enter a
            // negative number, so it is left as it is.
            if (!String.IsNullOrEmpty(Text) && !(Text.Length == 1 && Text == "-"))
            {
                // Tells the base control this Text write is programmatic so it is not taken as
                // user edit.
                ChangingText = true;
                Text = GetFormattedText(Value);
            }
        }

        protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
        {
            // Skips the base key filtering so unit suffixes and separators can be typed; the text
            // is parsed on validation.
            OnKeyPress(e);
        }

        private decimal Constrain(decimal value)
        {
            // Clamp to the range; a value below Minimum ends up at Minimum even if Maximum is
            // smaller.
            if (value < Minimum)
            {
                value = Minimum;
            }

            if (value > Maximum)
            {
                value = Maximum;
            }

            return value;
        }

        #region User Editing Preferences
        // flag abilities for user-based preferences editing
        public void BeginEditPreferences()
        {
            m_updating = true;
        }

        public void EndEditPreferences()
        {
            m_updating = false;
            UpdateEditText();
        }
        #endregion

        #region Unit Types
        /// <summary>
        /// Get/set the display mode.
        /// </summary>
        public eUnitType Mode
        {
            get { return m_mode; }
            set
            {
                // Unlike the slider, every setter here reformats even when the value is unchanged.
                m_mode = value;

                if (!m_updating)
                {
                    UpdateEditText();
                }
            }
        }

        /// <summary>
        /// Get/set the working unit.
        /// </summary>
        public LcOaUnit.Linear LinearWorkingUnit
        {
            get { return m_linear_working; }
            set
            {
                m_linear_working = value;

                if (!m_updating)
                {
                    UpdateEditText();
                }
            }
        }

        public LcOaUnit.Linear LinearDisplayUnit
        {
            get { return m_linear_display; }
            set
            {
                m_linear_display = value;

                if (!m_updating)
                {
                    UpdateEditText();
                }
            }
        }

        /// <summary>
        /// Get/set the working unit.
        /// </summary>
        public LcOaUnit.Angular AngularWorkingUnit
        {
            get { return m_angular_working; }
            set
            {
                m_angular_working = value;

                if (!m_updating)
                {
                    UpdateEditText();
                }
            }
        }

        public LcOaUnit.Angular AngularDisplayUnit
        {
            get { return m_angular_display; }
            set
            {
                m_angular_display = value;

                if (!m_updating)
                {
                    UpdateEditText();
                }
            }
        }
        #endregion
    }
}
