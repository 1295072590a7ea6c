namespace PelvoTor.Gui
{
    /// <summary>
    /// Name copied from System.Windows.Forms.CheckState.
    /// Provides Indeterminate state - see winforms check state defn.
    /// </summary>
    public enum NWCheckState
    {
        /// <summary>
        /// Checked is zero, the reverse of the Windows Forms CheckState order, so values must be
        /// mapped by name and not cast.
        /// </summary>
        Checked = 0,

        Unchecked = 1,

        Indeterminate = 2
    }
}
