/*
 * Shows an integer option as a numeric spinner and writes user changes back to the option
 * database. Refresh loads the current value and, when the option's parent set reports one, its
 * range. Each spinner change then goes through Commit and Submit, which clamp the value to that
 * range and store it through the change manager. Until Refresh finds a range, the limits stay at
 * the full int range, so nothing is clamped.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    /// <summary>
    /// Spinner bound to one integer option. The limits it clamps to are cached from the last
    /// Refresh.
    /// </summary>
    public class SpinnerIntControl : OptionDataHandle<LogNumericSpin>, IFocusedControl
    {
        /// <summary>
        /// Upper and lower clamp limits. Refresh overwrites them only when the parent set reports a
        /// range.
        /// </summary>
        int m_max = int.MaxValue;
        int m_min = int.MinValue;
        /// <summary>
        /// Suffix text added to the label by Refresh. When empty, the label is left unchanged.
        /// </summary>
        string m_display_units = "";

        public SpinnerIntControl(Option data, CreateSettings settings) : base(data, settings)
        {
            MakeFocusable(this);

            var ctrl = MyControl;
            // Sets a fixed width and keeps the current height, which matches ShouldStretch
            // returning false.
            ctrl.Size = new System.Drawing.Size(IntControl.MaxIntTextWidth, ctrl.Size.Height);
            // Hooks the spinner so every value change is committed at once, not only on an
            // explicit selection commit.
            ctrl.ValueChanged += Spinner_ValueChanged;
        }

        public SpinnerIntControl(Option data, CreateSettings settings, string displayUnits) : this(data, settings)
        {
            // Assigned after the chained constructor has run, so the units only appear in the
            // label from the next Refresh.
            m_display_units = displayUnits;
        }

        /// <summary>
        /// Not recommended to stretch spin controls as they are intended to be small and contain a fixed length of text
        /// </summary>
        /// <returns>false</returns>
        public override bool ShouldStretch() { return false; }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            LcUOptionSet parentSet = Option.GetParentSet(settings.Lock);

            int intValue = Option.GetAsData(settings.Lock, stateSettings).ToInt32();
            MyControl.Value = intValue;

            VariantData minRange = new VariantData();
            VariantData maxRange = new VariantData();
            // The limits are replaced only when GetRange returns true. If the option has no range,
            // the previous limits are kept.
            if (parentSet.GetRange(Option.Index, minRange, maxRange))
            {
                m_min = minRange.ToInt32();
                m_max = maxRange.ToInt32();
                MyControl.SetRange(m_min, m_max, 1d, 0);
            }

            // Needs both non-empty units and a RefreshState to write into. For example, units "mm"
            // give the option's user name, a space, then the suffix resource formatted with "mm".
            if (!string.IsNullOrEmpty(m_display_units) && stateSettings != null)
            {
                string sufFormat = Application.Resources.GetStringSafe("RoamerGUI_UnitSuffix");
                stateSettings.Label = Option.GetUserName(settings.Lock) + " " + string.Format(sufFormat, m_display_units);
            }
        }

        /// <summary>
        /// Explicit interface implementation that commits the spinner's current value, truncated to
        /// an int.
        /// </summary>
        bool IFocusedControl.CommitSelection() { return Commit((int)MyControl.Value); }

        // commits changes to the option database from user changes and updates control
        public static bool Submit(Option opt, ChangeManager manager, int val, LogControl control, LcUOptionLock olock, int lowBound, int highBound)
        {
            VariantData dataValue = opt.GetAsData(olock);

            // Clamps to the bounds before storing. With bounds 0..10, 15 becomes 10 and -3 becomes
            // 0.
            if (val > highBound)
            {
                val = highBound;
            }
            else if (val < lowBound)
            {
                val = lowBound;
            }
            dataValue = VariantData.FromInt32(val);

            // Returns the change manager's result. A false result is what Commit uses to mark the
            // control invalid.
            return manager.SetDataAt(opt, dataValue, control);
        }

        /// <summary>
        /// Called by own spinner value changed event; clamps the value to the option's range and commits it
        /// </summary>
        protected bool Commit(int value)
        {
            // Opens a lock for the duration of the submit and disposes it on leaving.
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                bool result = Submit(Option, ChangeManager, value, Control, olock, m_min, m_max);
                // Flags the control invalid when the write fails and clears the flag when it
                // succeeds.
                ChangeManager.SetIsInvalid(this, !result);
                return result;
            }
        }

        /// <summary>
        /// The casting truncates toward zero, so 3.7 becomes 3 and -3.7 becomes -3.
        /// </summary>
        void Spinner_ValueChanged(double newValue) { Commit((int)newValue); }
    }
}
