namespace PelvoTor.Gui
{
    /// <summary>
    /// Array to store the return codes for the modal dialogs.
    /// </summary>
    public enum ReturnCode
    {
        /// <summary>
        /// Rejected is zero, so a ReturnCode that is never assigned reads as Rejected.
        /// </summary>
        Rejected = 0,

        Accepted = 1
    }
}
