namespace PelvoTor.Gui
{
    /// <summary>
    /// Areas of a control, as found by a hit test.
    /// </summary>
    public enum NWLocation
    {
        /// <summary>
        /// Zero means the hit test found none of the listed areas.
        /// </summary>
        None = 0,

        Image = 1,

        Label = 2,

        Indent = 3,

        PlusMinus = 4,

        RightOfLabel = 5,

        StateImage = 6,

        AboveClientArea = 7,

        BelowClientArea = 8,

        RightOfClientArea = 9,

        LeftOfClientArea = 10
    }
}
