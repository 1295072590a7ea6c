/*
 * Edits an integer option in a numeric text box of fixed measured width. Refresh shows the current
 * value and caches the parent set's range; committing through IFocusedControl parses the text,
 * clamps it into that range and writes it with the static Submit. A failed parse or write sets an
 * error text on the control and marks it invalid with the ChangeManager.
 */
using System;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using System.Drawing;
using System.Windows.Forms;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class IntControl : OptionDataHandle<LogNumericTextBox>, IFocusedControl
    {
        public IntControl(Option data, CreateSettings settings)
            : base(data, settings)
        {
            MakeFocusable(this);
            var tb = this.MyControl;
            // All instances share one width, measured once from the dialog font.
            tb.Size = new Size(MaxIntTextWidth, tb.Size.Height);
        }
        public override bool ShouldStretch()
        {
            return false;
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            var parent_set = this.Option.GetParentSet(settings.Lock);
            var value = this.GetDisplayValue(settings, stateSettings);
            this.MyControl.Text = value.ToString();
            VariantData min = new VariantData();
            VariantData max = new VariantData();
            // When the parent set defines no range, the previous bounds stay, and these start as
            // the full Int32 range.
            if (parent_set.GetRange(this.Option.Index, min, max))
            {
                this.m_min = min.ToInt32();
                this.m_max = max.ToInt32();
            }
        }

        bool IFocusedControl.CommitSelection()
        {
            return this.Commit(MyControl.Text);
        }

        public static bool Submit(Option opt, ChangeManager manager, string text, LogControl control, LcUOptionLock olock)
        {
            // With the full Int32 range as bounds, only a parse failure or a refused SetDataAt can
            // fail.
            return Submit(opt, manager, text, control, olock, int.MinValue,int.MaxValue);
        }
        public static bool Submit(Option opt, ChangeManager manager, string text, LogControl control, LcUOptionLock olock, int lowBound, int highBound)
        {
            bool success = false;
            try
            {
                var new_data = opt.GetAsData(olock);
                int intval = int.Parse(text);
                // Out-of-range values are clamped, not rejected: with bounds 0 to 100, "250"
                // stores 100 and "-5" stores 0.
                if (intval > highBound)
                    intval = highBound;
                else if (intval < lowBound)
                    intval = lowBound;
                new_data = VariantData.FromInt32(intval);
                success = manager.SetDataAt(opt, new_data, control);
            }
            catch (FormatException) { }
            catch (OverflowException) { }

            // Text such as "abc" or "99999999999" throws inside int.Parse and is caught above,
            // leaving success false, so the error text is set.
            if (!success && control != null)
            {
                control.ErrorText = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("OptionsEditor_ErrorInvalidInt");
            }
            return success;
        }

        public static int MaxIntTextWidth
        {
            get
            {
                // Zero means not yet measured; the width is then kept in the static for all later
                // reads.
                if (s_int_width == 0)
                {
                    Font font = DisplaySettings.DialogFont;
                    s_int_width = TextRenderer.MeasureText("8888888888", font).Width;
                }
                return s_int_width;
            }
        }

        protected virtual int GetDisplayValue(CreateSettings settings, RefreshState stateSettings)
        {
            return this.Option.GetAsData(settings.Lock, stateSettings).ToInt32();
        }
        protected virtual bool Commit(string text)
        {
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                // Uses the range cached by the last Refresh, so a commit before any Refresh clamps
                // only to the full Int32 range.
                bool success = Submit(this.Option, this.ChangeManager, text, this.Control, olock, this.m_min, this.m_max);
                this.ChangeManager.SetIsInvalid(this, !success);
                return success;
            }
        }
        private int m_max = Int32.MaxValue;
        private int m_min = Int32.MinValue;

        static int s_int_width;
    }
}
