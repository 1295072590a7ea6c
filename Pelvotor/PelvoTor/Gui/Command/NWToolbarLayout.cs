using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Command
{
    /// <summary>
    /// A wrapper for a toolbar's structure.  Identical to NWMenuBarLayout.
    /// 
    /// All strings passed as parameters respect the resource IDs established
    /// with the NWString module.
    /// </summary>
    public class NWToolbarLayout : NWCommandBarLayout
    {
        /// <summary>
        /// Accepts an ID string to use as an ID; can be anything, but may be
        /// advisable to be according to convention.
        /// </summary>
        /// <param name="id">The ID of this toolbar layout.</param>
        public NWToolbarLayout(string id) : base(id, NWCommandType.TOOLBAR)
        {
        }
    }
}
