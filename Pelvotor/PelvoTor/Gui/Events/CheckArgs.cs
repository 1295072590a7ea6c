/*
 * Event arguments carrying a new NWCheckState, plus a Handler delegate that receives only that
 * state rather than a sender and an argument object.
 */
namespace PelvoTor.Gui.Events
{
    using System;

    using PelvoTor.Gui.Interface;

    public class CheckArgs : EventArgs
    {
        public delegate void Handler(NWCheckState newState);

        private NWCheckState m_check_state;

        public CheckArgs(NWCheckState state)
        {
            CheckState = state;
        }

        public NWCheckState CheckState
        {
            get { return m_check_state; }
            set { m_check_state = value; }
        }
    }
}
