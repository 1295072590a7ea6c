// The program's own missing class LogTimeTextBox (no file held it), written from its callers (the
// animator's time boxes and the toolbar time box adapter): a text box that shows and reads a time
// in seconds as minutes:seconds.
using System;
using System.Globalization;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// A text box holding a time in seconds, shown as "m:ss.ss" (TimeFormat.AsTimeMinsSeconds).
    /// An entry confirmed with Enter or by leaving the box is read back into Value and raises
    /// ValueChanged; an entry that cannot be read gives NaN.
    /// </summary>
    public class LogTimeTextBox : LogTextBox
    {
        private double m_value;

        public event EventHandler ValueChanged;

        public double Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                Text = double.IsNaN(value) ? string.Empty : TimeFormat.AsTimeMinsSeconds(value);
            }
        }

        protected override void OnEnterKeyPress(string text)
        {
            base.OnEnterKeyPress(text);

            double value = ParseTime(text);
            if (value != m_value || double.IsNaN(value))
            {
                m_value = value;
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Reads "m:ss.ss", "h:mm:ss.ss" or plain seconds in the current culture; NaN when the
        /// text is none of these.
        /// </summary>
        public static double ParseTime(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return double.NaN;
            }

            string trimmed = text.Trim();
            bool negative = trimmed.StartsWith(CultureInfo.CurrentCulture.NumberFormat.NegativeSign, StringComparison.Ordinal);
            if (negative)
            {
                trimmed = trimmed.Substring(CultureInfo.CurrentCulture.NumberFormat.NegativeSign.Length);
            }

            string[] parts = trimmed.Split(':');
            if (parts.Length > 3)
            {
                return double.NaN;
            }

            double seconds = 0.0;
            for (int i = 0; i < parts.Length; i++)
            {
                double part;
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.CurrentCulture, out part) || part < 0.0)
                {
                    return double.NaN;
                }
                seconds = seconds * TimeFormat.SECONDS_PER_MINUTE + part;
            }

            return negative ? -seconds : seconds;
        }
    }
}
