namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Controls the rendering arrangement for two panes. 
    /// </summary>
    public interface ISplitLayout
        : IControlLayoutItem
    {
        /// <summary>
        /// Specifies a pane that may not be resized. Must not be SplitPane.None.
        /// </summary>
        SplitPane FixedPane { get; set; }
        /// <summary>
        /// True if the splitter should that separates the two panes should be fixed, False otherwise.
        /// </summary>
        bool FixedSplitter { get; set; }
        
        /// <summary>
        /// The layout to render for the first pane.
        /// </summary>
        IControlLayout Pane1 { get; }

        /// <summary>
        /// The layout to render for the second pane.
        /// </summary>
        IControlLayout Pane2 { get; }
        
        /// <summary>
        /// The layout orientation.
        /// </summary>
        NWOrientation Split { get; set; }
    }

    /// <summary>
    /// The pane that is fixed and may not be resized.
    /// </summary>
    public enum SplitPane
    {
        /// <summary>
        /// The first pane.
        /// </summary>
        Pane1,
        /// <summary>
        /// The second pane.
        /// </summary>
        Pane2,
        /// <summary>
        /// None of the panes are fixed, both may be resized.
        /// </summary>
        None
    }

    /// <summary>
    /// Specifies the orientation of a layout.
    /// </summary>
    public enum NWOrientation
    {
        /// <summary>
        /// Horizontal orientation. A horizontal orientation means the sub-layouts are side-by-side (in columns).
        /// </summary>
        Horizontal,
        /// <summary>
        /// Vertical orientation. A vertical orientation means the sub-layouts are one above another (in rows).
        /// </summary>
        Vertical
    }

    /// <summary>
    /// Prescribes the arrangement of a group of objects.
    /// </summary>
    public enum LayoutDirection
    {
        /// <summary>
        /// Sub-layouts are arranged from top to bottom.
        /// </summary>
        TopDown,
        /// <summary>
        /// Sub-layouts are arranged from bottom to top.
        /// </summary>
        BottomUp,
        /// <summary>
        /// Sub-layouts are arranged from left to right.
        /// </summary>
        LeftToRight,
        /// <summary>
        /// Sub-layouts are arranged from right to left.
        /// </summary>
        RightToLeft,
        Horizontal = LeftToRight  // the older dialogs' name
    }
}
