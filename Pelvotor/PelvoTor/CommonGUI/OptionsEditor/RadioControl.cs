/*
 * Binds one radio button to one fixed value of an option. The value passed at construction is
 * copied into m_data. Refresh checks the button only when the option's current value equals that
 * copy. Checking the button writes a copy of the value back to the option through SetData.
 */
using System;

using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    public class RadioControl : OptionDataHandle<LogRadioButton>
    {
        public RadioControl(Option data, CreateSettings settings, LcUData value) : base(data, settings)
        {
            m_data.nwAssign(value);
            MyControl.CheckEvent += new PelvoTor.Gui.Events.CheckArgs.Handler(MyControl_CheckEvent);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // The flag is raised around the Checked assignment so the check event it fires is not
            // taken as a user choice and written back.
            m_is_refreshing = true;
            LcUData data = Option.GetAsData(settings.Lock, stateSettings);
            MyControl.Checked = data.Equals(m_data);
            m_is_refreshing = false;
        }

        public override bool ShouldStretch()
        {
            return false;
        }

        private void MyControl_CheckEvent(NWCheckState newState)
        {
            if (!m_is_refreshing)
            {
                // Only a transition to Checked writes; unchecking, which happens when a sibling
                // button is chosen, does nothing.
                if (newState == NWCheckState.Checked)
                {
                    LcUData data = new LcUData();
                    // SetData receives a fresh copy, so the stored m_data remains the value this
                    // button stands for.
                    data.nwAssign(m_data);
                    SetData(data);
                }
            }
        }

        private bool m_is_refreshing = false;
        private LcUData m_data = new LcUData();
    }
}
