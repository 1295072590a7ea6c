/*
 * Binds a boolean option to a two-state check box. Refresh writes the option's value into the
 * check state, and user changes go back through SetData.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class BoolHandle : OptionDataHandle<LogCheckBox>
    {
        public BoolHandle(Option data, CreateSettings settings)
            : base(data, settings)
        {
            // Turns off the third state, so only checked and unchecked can occur.
            this.MyControl.TriState = false;
            this.MyControl.CheckStateEvent += new CheckArgs.Handler(this.MyControl_CheckStateEvent);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // While this flag is set, MyControl_CheckStateEvent ignores check-state events, so
            // writing the value here does not submit it back.
            this.m_is_refreshing = true;
            bool val2 = this.Option.GetAsData(settings.Lock, stateSettings).ToBoolean();
            this.MyControl.CheckState = val2 ? NWCheckState.NWChecked : NWCheckState.NWUnchecked;
            this.m_is_refreshing = false;
        }

        public override bool ShouldStretch()
        {
            return false;
        }

        private void MyControl_CheckStateEvent(NWCheckState newState)
        {
            if (this.m_is_refreshing)
                return;
            VariantData data = VariantData.FromBoolean(newState == NWCheckState.NWChecked);
            this.SetData(data);
        }

        private bool m_is_refreshing = false;
    }
}
