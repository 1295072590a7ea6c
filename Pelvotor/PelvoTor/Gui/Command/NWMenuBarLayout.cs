using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Command
{
    /// <summary>
    /// A wrapper for a menubar's structure.
    /// 
    /// All strings passed as parameters respect the resource IDs established
    /// with the NWString module.
    /// </summary>
    public class NWMenuBarLayout : NWCommandBarLayout
    {
        /// <summary>
        /// Accepts an ID string to use as an ID; can be anything, but may be
        /// advisable to be according to convention.
        /// </summary>
        /// <param name="id">The ID of this menubar layout.</param>
        public NWMenuBarLayout(string id) : base(id, NWCommandType.MENUBAR)
        {
        }
    }
}
