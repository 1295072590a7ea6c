namespace PelvoTor.Animator
{
    //Help ids for Animator commands
    public enum HelpAnimator : int
    {
        /// <summary>
        /// Base of the Animator help id range; command ids follow it.
        /// </summary>
        eFIRST = 0x140000,

        HID_ANIMATOR_TOGGLE_SCRIPTER_ENGINE = 0x140001,
    }
}
