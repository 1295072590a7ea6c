namespace PelvoTor.Gui.Layout
{
    /// <summary>
    /// Ability to serialise the layout of a logical control subcollection.
    /// </summary>
    public interface ISerialiseLayout
    {
        /// <summary>
        /// Restores a layout produced by GetLayout.
        /// </summary>
        void SetLayout(NWDialogControlLayout layout);

        NWDialogControlLayout GetLayout();
    }
}
