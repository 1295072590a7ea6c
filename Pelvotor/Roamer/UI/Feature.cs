namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Major features delimiting different base implementations
    /// </summary>
    public enum Feature
    {
        /// <summary>
        /// Several members share one value, so they compare equal and cannot be told apart when
        /// switching on them.
        /// </summary>
        ClashPriority = 451,
        ClashDescription = 451,
        ClashResolved = 451,
        ClashTestDefaultAssignee = 451,
        ClashTestFolders = 455,
    }
}
