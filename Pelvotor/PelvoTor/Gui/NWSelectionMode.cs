namespace PelvoTor.Gui
{
    /// <summary>
    /// How many items can be selected at once.
    /// </summary>
    public enum NWSelectionMode
    {
        /// <summary>
        /// These numbers do not follow the declaration order, so values must be compared by name
        /// and not by rank.
        /// </summary>
        One = 2,

        None = 1,

        Multi = 0
    }
}
