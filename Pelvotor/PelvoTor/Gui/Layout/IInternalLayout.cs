namespace PelvoTor.Gui.Layout
{
    /// <summary>
    /// Marks an object as holding serialisable layout data.
    /// </summary>
    public interface IInternalLayout
    {
        /// <summary>
        /// Appends one child layout to this object's layout data.
        /// </summary>
        void AddLayout(NWDialogControlLayout child);

        NWDialogControlLayout[] ChildLayouts { get; set; }
    }
}
