using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Collection of <see cref="IPopupMenuLayout"/>.
    /// </summary>
    public class PopupMenuCollection : KeyedCollection<string, IPopupMenuLayout> {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PopupMenuCollection() : base() {
        }

        /// <param name="popupMenu">The <see cref="Autodesk.Pelvotor.Gui.Interface.IPopupMenuLayout"/> to retrieve the key for.</param>
        /// <returns>
        /// The <see cref="T:System.Collections.ObjectModel.KeyedCollection`2"/> key for the specified element.
        /// </returns>
        protected override string GetKeyForItem(IPopupMenuLayout popupMenu) {
            // Keyed by Id like CommandBarCollection: a duplicate Id throws on add, and changing an
            // Id after insertion leaves the stored key stale.
            return popupMenu.Id;
        }
    }
}
