/*
 * Binds a ribbon integer spinner to the IIntCommand registered under the spinner's Id. On each
 * idle pass IdleUpdate calls CanExecute, which gets the enabled flag, current value and a
 * configuration id from the command. A changed configuration id rebuilds step and range before the
 * value is pushed in. Programmatic writes clear m_update_by_UI around the assignment, so the
 * ValueChanged handler forwards only user edits to the command's Execute.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Windows;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    [DebuggerDisplay("[{GetType().Name},nq]")]
    public class NWRibbonIntSpinner : RibbonSpinner, IIdleUpdate
    {
        #region Constructor

        public NWRibbonIntSpinner()
        {
            // The handler filters on the "Value" property name and on m_update_by_UI before
            // executing anything.
            this.ValueChanged += NWRibbonIntSpinner_PropertyChanged;
            this.Initialized += NWRibbonIntSpinner_Initialized;
        }

        #endregion Constructor

        #region Member Variables

        /// <summary>
        /// Last configuration id reported by the command. It starts at 0, so the first command
        /// reporting a nonzero id forces a rebuild.
        /// </summary>
        private int m_configId;

        /// <summary>
        /// True while Value changes should reach the command. It starts false and only becomes true
        /// after the first UpdateValue write or RebuildGUI.
        /// </summary>
        private bool m_update_by_UI;

        #endregion Member Variables

        #region IIdleUpdate

        public void IdleUpdate()
        {
            this.CanExecute();
        }

        #endregion IIdleUpdate


        #region Event

        public void OnExecute(int newValue)
        {
            // With no command under this Id, or one that is not an IIntCommand, the new value is
            // dropped.
            if (!(CommandManager.FindCommand(this.Id) is IIntCommand cmd))
            {
                return;
            }

            cmd.Execute(this, newValue, NumericCommandEventType.Change, LcUCIPExecutionContext.eGUI);
        }

        #endregion Event

        #region Methods

        public void CanExecute()
        {
            if (!(CommandManager.FindCommand(this.Id) is IIntCommand cmd))
            {
                // A missing command leaves the spinner disabled, and its value and range
                // untouched.
                this.IsEnabled = false;
                return;
            }

            // The command reports its enabled state and also outputs its current value and
            // configuration id.
            bool bEnable = cmd.CanExecute(this, out var newVal, out var configId);
            if (configId != m_configId)
            {
                this.RebuildGUI(cmd);
                m_configId = configId;

                // Forcing the write re-applies the value after the range changed, even when the
                // number is the same.
                this.UpdateValue(newVal, true);
            }
            else
            {
                this.UpdateValue(newVal, false);
            }

            this.IsEnabled = bEnable;
            this.IsVisible = cmd.Visible;
        }

        private void UpdateValue(int newVal, bool forceUpdate)
        {
            // A null Value is never replaced here, so a spinner without a value gets none from the
            // command.
            if (this.Value != null)
            {
                var oldVal = (int) this.Value;
                if (oldVal != newVal || forceUpdate)
                {
                    m_update_by_UI = false;
                    this.Value = newVal;
                    m_update_by_UI = true;
                }
            }
        }

        #endregion Methods

        #region Delegates

        private void NWRibbonIntSpinner_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }

        private void RebuildGUI(IIntCommand cmd)
        {
            if (cmd == null)
            {
                return;
            }
            m_update_by_UI = false;
            this.Change = cmd.Step;
            // The bounds are written in an order that keeps Minimum from passing Maximum. For
            // example, going from 0..10 to 20..30 raises Maximum to 30 first. Going from 20..30 to
            // 0..10 lowers Minimum to 0 first.
            if (this.Maximum == null || this.Minimum == null)
            {
                // A command without a bound on a side gets the full int range on that side.
                this.Minimum = cmd.HasMinRange ? cmd.MinRange : int.MinValue;
                this.Maximum = cmd.HasMaxRange ? cmd.MaxRange : int.MaxValue;
            }
            else if (cmd.MinRange > (int) this.Maximum)
            {
                this.Maximum = cmd.HasMaxRange ? cmd.MaxRange : int.MaxValue;
                this.Minimum = cmd.HasMinRange ? cmd.MinRange : int.MinValue;
            }
            else
            {
                this.Minimum = cmd.HasMinRange ? cmd.MinRange : int.MinValue;
                this.Maximum = cmd.HasMaxRange ? cmd.MaxRange : int.MaxValue;
            }
            m_update_by_UI = true;
        }

        private void NWRibbonIntSpinner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only user-driven changes to Value reach OnExecute.
            if (e.PropertyName == "Value" && m_update_by_UI)
            {
                this.OnExecute((int) this.Value);
            }
        }

        #endregion Delegates
    }
}
