/*
 * Edits an integer option in a numeric text box whose width fits ten digits. Refresh shows the
 * current value and reads the option's range from its parent set. Commit, reached through
 * IFocusedControl.CommitSelection, parses the text, clamps it to that range and submits it through
 * the ChangeManager. It also marks the control invalid when the submit fails. Submit is static, so
 * other controls can reuse the same parsing and clamping.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    public class IntControl : OptionDataHandle<LogNumericTextBox>, IFocusedControl
    {
        public IntControl(Option data, CreateSettings settings)
            : base(data, settings)
        {
            MakeFocusable(this);
            LogNumericTextBox box = MyControl;
            box.Size = new Size(MaxIntTextWidth, box.Size.Height);
        }

        /// <summary>
        /// Integer boxes keep their fixed width, so a horizontal set panel will not stretch their
        /// column.
        /// </summary>
        public override bool ShouldStretch() { return false; }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            LcUOptionSet parent = Option.GetParentSet(settings.Lock);
            MyControl.Text = GetDisplayValue(settings, stateSettings).ToString();
            VariantData min_val = new VariantData();
            VariantData max_val = new VariantData();

            // When the parent reports no range, m_min and m_max keep their previous values, which
            // start as the full int range.
            if (parent.GetRange(Option.Index, min_val, max_val))
            {
                m_min = min_val.ToInt32();
                m_max = max_val.ToInt32();
            }
        }

        bool IFocusedControl.CommitSelection()
        {
            return Commit(MyControl.Text);
        }

        public static bool Submit(
            Option opt,
            ChangeManager manager,
            string text,
            LogControl control,
            LcUOptionLock olock)
        {
            // This overload clamps to the whole int range, so only unparseable or overflowing text
            // fails.
            return Submit(opt, manager, text, control, olock, int.MinValue, int.MaxValue);
        }
        public static bool Submit(
            Option opt,
            ChangeManager manager,
            string text,
            LogControl control,
            LcUOptionLock olock,
            int lowBound,
            int highBound)
        {
            bool ok = false;
            try
            {
                // Check that we get a valid number
                VariantData old_data = opt.GetAsData(olock);
                // Example with bounds 0..100: "250" stores 100, "-5" stores 0, and "abc" raises
                // FormatException, leaving ok false.
                int int_val = int.Parse(text);
                if (int_val > highBound)
                {
                    int_val = highBound;
                }
                else if (int_val < lowBound)
                {
                    int_val = lowBound;
                }
                VariantData data = VariantData.FromInt32(int_val);
                ok = manager.SetDataAt(opt, data, control);
            }
            catch (System.FormatException) { }
            catch (System.OverflowException) { }

            // Failures show a resource error text on the control when one is supplied; a null
            // control just gets false.
            if (!ok && control != null)
            {
                control.ErrorText = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("OptionsEditor_ErrorInvalidInt");
            }
            return ok;
        }

        public static int MaxIntTextWidth
        {
            get
            {
                // Measured once with the dialog font and cached for all instances; zero means not
                // yet measured.
                if (s_int_width == 0)
                {
                    Font font = Autodesk.Pelvotor.Gui.DisplaySettings.DialogFont;
                    string text = "8888888888";
                    s_int_width = TextRenderer.MeasureText(text, font).Width;
                }
                return s_int_width;
            }
        }

        /// <summary>
        /// Virtual so subclasses can show a value other than the stored integer.
        /// </summary>
        protected virtual int GetDisplayValue(CreateSettings settings, RefreshState stateSettings)
        {
            return Option.GetAsData(settings.Lock, stateSettings).ToInt32();
        }

        protected virtual bool Commit(string text)
        {
            // A fresh option lock is held only for the submit, and the invalid state follows its
            // result.
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                bool ok = Submit(Option, ChangeManager, text, Control, olock, m_min, m_max);
                ChangeManager.SetIsInvalid(this, !ok);
                return ok;
            }
        }

        private static int s_int_width = 0;
        private int m_max = int.MaxValue;
        private int m_min = int.MinValue;
    }
}
