/*
 * Binds a yes/no option to a checkbox both ways: Refresh reads the option and sets the box, and
 * user toggles become boolean data passed to SetData. The two paths share a flag so Refresh's own
 * change is not saved back.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using Api;
    using Api.Interop;
    using Gui.Interface;
    using Logic;

    /// <summary>
    /// Shows a yes/no option as a two-state checkbox.
    /// </summary>
    public class BoolHandle : OptionDataHandle<LogCheckBox>
    {
        private bool m_is_refreshing;

        public BoolHandle(Option data, CreateSettings settings)
            : base(data, settings)
        {
            // With TriState off, the handler sees only Checked or Unchecked.
            MyControl.TriState = false;
            MyControl.CheckStateEvent += new Gui.Events.CheckArgs.Handler(MyControl_CheckStateEvent);
        }

        #region ControlHandle Overrides

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // Setting CheckState raises CheckStateEvent; the flag keeps that echo from being
            // written back as a user change.
            m_is_refreshing = true;
            // The value is read using settings.Lock and the given refresh state, then converted to
            // a bool.
            bool isSet = this.Option.GetAsData(settings.Lock, stateSettings).ToBoolean();
            MyControl.CheckState = isSet ? NWCheckState.Checked : NWCheckState.Unchecked;
            m_is_refreshing = false;
        }

        public override bool ShouldStretch() { return false; }
        #endregion 

        #region Private partners

        private void MyControl_CheckStateEvent(NWCheckState newState)
        {
            if (!m_is_refreshing)
            {
                // Any state other than Checked is stored as false.
                VariantData new_val = VariantData.FromBoolean(newState == NWCheckState.Checked);
                SetData(new_val);
            }
        }
        #endregion
    }
}
