/*
 * Event data types that carry a path of saved-item representations, for the GUI to select or bring
 * into view.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Common.VM {
    /// <summary>
    /// Both values are fixed at construction and exposed read-only.
    /// </summary>
    public class SavedItemRenameEventArgs<ImplVM> : EventArgs where ImplVM : ISavedItemVMImpl {
        public SavedItemRenameEventArgs(IList<SavedItemRep<ImplVM>> data, bool is_new_item) {
            PathToDataToSelect = data;
            IsNewItem = is_new_item;
        }
        public IList<SavedItemRep<ImplVM>> PathToDataToSelect { get; }
        public bool IsNewItem { get; }
    }
    public class SavedItemEnsureVisibleEventArgs<ImplVM> : EventArgs where ImplVM : ISavedItemVMImpl {
        public SavedItemEnsureVisibleEventArgs(IList<SavedItemRep<ImplVM>> data) {
            PathToDataToSelect = data;
        }
        /// <summary>
        /// The setter is private and is assigned only in the constructor.
        /// </summary>
        public IList<SavedItemRep<ImplVM>> PathToDataToSelect { get; private set; }
    }
}
