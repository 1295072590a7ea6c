/*
 * A NumericUpDown whose text shows and accepts values in the style picked by Mode, with
 * UnitWatcher doing the parsing and formatting. Typed text is parsed back into a clamped Value
 * before a spin step, validation or redisplay uses it, and Value is then formatted again into the
 * text. A unit change raised by UnitWatcher reformats the shown text.
 */
using System;
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    public class NWFormatNumericSpin : NumericUpDown
    {
        public NWFormatNumericSpin() : base()
        {
            UnitWatcher.UnitsChanged += new EventHandler(UnitWatcher_UnitsChanged);
        }

        void UnitWatcher_UnitsChanged(object sender, EventArgs e)
        {
            this.UpdateEditText();
        }

        void ParseText()
        {
            try
            {
                // Empty text or a lone minus sign is skipped, so a negative number being typed is
                // not overwritten and Value keeps its old number.
                if (string.IsNullOrEmpty(this.Text) == false && (this.Text.Length != 1 || this.Text != "-"))
                {
                    switch (Mode)
                    {
                        case UnitType.None:
                        {
                            decimal t;
                            // In None mode, text that does not parse is ignored and Value stays as
                            // it was.
                            if (decimal.TryParse(this.Text, out t))
                                Value = Constrain(t);
                            break;
                        }
                        case UnitType.Linear:
                        {
                            // Clamping comes first because NumericUpDown.Value throws when set
                            // outside Minimum to Maximum.
                            Value = Constrain((decimal)UnitWatcher.StringToLinearDisplayValue(this.Text));
                            break;
                        }
                        case UnitType.Angular:
                            Value = Constrain((decimal)UnitWatcher.StringToAngularDisplayValue(this.Text));
                            break;
                    }
                }
            }
            catch (OverflowException)
            { }
            finally
            {
                // UserEdit is cleared even when parsing fails or overflows, so the same text is
                // not parsed again on the next spin or update.
                UserEdit = false;
            }
        }

        string GetFormattedText(decimal inputVal)
        {
            double d = Convert.ToDouble(inputVal);
            string s = string.Empty;

            switch( Mode )
            {
                case UnitType.None:
                    s = UnitWatcher.ValueToString(d);
                    break;
                case UnitType.Linear:
                    s = UnitWatcher.LinearDisplayValueToString(d);
                    break;
                case UnitType.Angular:
                    s = UnitWatcher.AngularDisplayValueToString(d);
                    break;
            }

            return s;
        }

        public override void UpButton()
        {
            if (UserEdit)
                ParseText();

            // Parsing first makes the step start from the typed number; typing 5 and pressing up
            // with Increment 1 gives 6.
            base.UpButton();
        }

        public override void DownButton()
        {
            if (UserEdit)
                ParseText();

            base.DownButton();
        }

        protected override void ValidateEditText()
        {
            ParseText();

            this.UpdateEditText();
        }

        protected override void UpdateEditText()
        {
            if (UserEdit)
                ParseText();

            if (string.IsNullOrEmpty(this.Text) == false && (this.Text.Length != 1 || this.Text != "-"))
            {
                // Marks this text change as programmatic, so formatting does not set UserEdit
                // again.
                ChangingText = true;
                this.Text = GetFormattedText(Value);
            }
        }

        protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
        {
            // Skips the base digit-only key filtering, so unit text such as letters can be typed.
            this.OnKeyPress(e);
        }

        private decimal Constrain(decimal value)
        {
            decimal r = value;

            // With Minimum 0 and Maximum 100, 150 becomes 100 and -3 becomes 0.
            if (r < Minimum)
                r = Minimum;

            if (r > Maximum)
                r = Maximum;

            return r;
        }

        UnitType m_mode;
        public UnitType Mode
        {
            get { return m_mode; }
            set
            {
                m_mode = value;

                // Redisplays the current Value in the new mode's style.
                this.UpdateEditText();
            }
        }
    };
}
