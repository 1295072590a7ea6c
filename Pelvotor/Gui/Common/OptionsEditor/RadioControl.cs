/*
 * One radio button for one candidate value of an option: it is checked when the option's current
 * value equals that value, and checking it writes the value back.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class RadioControl : OptionDataHandle<LogRadioButton>
    {
        public RadioControl(Option data, CreateSettings settings, VariantData value) : base(data, settings)
        {
            this.m_data = value;
            MyControl.CheckEvent += new Gui.Events.CheckArgs.Handler(this.MyControl_CheckEvent);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // Setting Checked below may raise CheckEvent; the flag stops that event from writing
            // the value back during refresh.
            this.m_is_refreshing = true;
            VariantData value = this.Option.GetAsData(settings.Lock, stateSettings);
            this.MyControl.Checked = value.Equals(this.m_data);
            this.m_is_refreshing = false;
        }

        public override bool ShouldStretch()
        {
            return false;
        }

        private void MyControl_CheckEvent(NWCheckState newState)
        {
            // Unchecking writes nothing, because the button that became checked writes its own
            // value.
            if (!this.m_is_refreshing && newState == NWCheckState.Checked)
                SetData(this.m_data);
        }

        private bool m_is_refreshing;
        private VariantData m_data = new VariantData();
    }
}
