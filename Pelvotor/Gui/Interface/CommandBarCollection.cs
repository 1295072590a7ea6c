using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Collection of <see cref="ICommandBarLayout"/>.
    /// </summary>
    public class CommandBarCollection : KeyedCollection<string, ICommandBarLayout> {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CommandBarCollection() : base() {
        }

        /// <param name="commandBar">The <see cref="Autodesk.Pelvotor.Gui.Interface.ICommandBarLayout"/> to retrieve the key for.</param>
        /// <returns>
        /// The <see cref="T:System.Collections.ObjectModel.KeyedCollection`2"/> key for the specified element.
        /// </returns>
        protected override string GetKeyForItem(ICommandBarLayout commandBar) {
            // Items are keyed by Id, so adding two layouts with the same Id throws
            // ArgumentException, and a null Id cannot be used as a key.
            return commandBar.Id;
        }
    }
}
