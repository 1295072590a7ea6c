/*
 * Wraps a combo-style command for WPF binding. It exposes the command's valid values as a cached
 * collection of items with optional icons, the selected index, and a command that runs the chosen
 * index. The list is filled lazily on the first read of Items and rebuilt whenever the can-execute
 * check reports a new configuration id. That same check also refreshes CurrentItem. Refreshes
 * reach this class through ProtectedRefreshCommandState, which makes bound controls query the
 * can-execute delegate again.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Interop.Gui;
using System.IO;
using Microsoft.Practices.Prism.Commands;


namespace Autodesk.Pelvotor.Gui.Common.VM {
    /// <summary>
    /// Wrapper class for IComboCommand classes, providing WPF-style
    /// data access (instead of delegate lists and the like), and refreshing
    /// the underlying command when objects are accessed.
    /// </summary>
    public class LogicalComboCommandVM : LogicalCommandVM {
        #region Constructors
        internal LogicalComboCommandVM(IComboCommand nw_command)
            : base(nw_command) {
            m_nw_command = nw_command;
        }
        #endregion
        #region Commands and Data

        public ObservableCollection<ComboItemVM> Items {
            get {
                // An empty cache triggers a rebuild, so if the command has no valid values every
                // read calls RebuildList again and the collection stays empty.
                if (m_cached_items.Count == 0) {
                    RebuildList();
                }
                return m_cached_items;
            }
        }
        public bool HasIcons {
            get { return m_has_icons; }
            private set {
                if (value != m_has_icons) {
                    m_has_icons = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => HasIcons));
                }
            }
        }
        /// <summary>
        /// Index of the selected entry as last reported by the command's CanExecute; only the
        /// can-execute delegate sets it.
        /// </summary>
        public int CurrentItem {
            get { return m_cached_current_item; }
            private set {
                if (value != m_cached_current_item) {
                    m_cached_current_item = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => CurrentItem));
                }
            }
        }
        /// <summary>
        /// Created on first access and then reused, so every binding shares one instance and one
        /// RaiseCanExecuteChanged reaches them all.
        /// </summary>
        public DelegateCommand<int?> Command {
            get {
                if (m_command == null) {
                    m_command = new DelegateCommand<int?>(
                        delegate (int? o) {
                            // A null parameter does nothing; otherwise the integer is handed to
                            // the command as the chosen entry's index.
                            if (o.HasValue) {
                                m_nw_command.Execute(null, o.Value, LcUCIPExecutionContext.WorkerThread);
                            }
                        },
                        delegate (int? o) {
                            int current_item;
                            // The can-execute check doubles as the state refresh. It reads the
                            // current index and configuration id, and rebuilds the list before
                            // updating CurrentItem, so the index is applied against the new list.
                            bool can_execute = m_nw_command.CanExecute(null, out current_item, out int config_id);
                            if (ConfigIDChanged(config_id)) {
                                RebuildList();
                            }
                            CurrentItem = current_item;
                            return (can_execute);
                        });
                }
                return m_command;
            }
        }
        #endregion
        #region Implementation-specific helper methods

        /// <summary>
        /// Clears and refills the cache in place, keeping the collection instance that bindings
        /// already hold. HasIcons is set first, so its change notification goes out before the
        /// items.
        /// </summary>
        private void RebuildList() {
            m_cached_items.Clear();
            var values = m_nw_command.GetValidValues();
            IList<string> icons = null;
            HasIcons = m_nw_command.HasIcons;
            if (HasIcons) {
                icons = m_nw_command.GetIcons();
            }
            // Icons are matched to values by position, so the icon list must have at least as many
            // entries as the value list.
            for (int count = 0; count < values.Count; ++count) {
                var new_item = new ComboItemVM();
                new_item.Text = values[count];
                if (icons != null) {
                    var image_uri = icons[count];
                    // An icon path that exists on disk is used as is; otherwise
                    // ImageUtils.FindImage may supply another path through its out parameter. If
                    // neither finds the file, ImageUri stays null.
                    var found_image = File.Exists(image_uri);
                    if (!found_image) {
                        found_image = ImageUtils.FindImage(icons[count], out image_uri);
                    }
                    if (found_image) {
                        new_item.ImageUri = image_uri;
                    }
                }
                m_cached_items.Add(new_item);
            }
        }
        /// <summary>
        /// Raising CanExecuteChanged makes bound controls call the can-execute delegate again,
        /// which is where the cached list and index are actually refreshed.
        /// </summary>
        protected override void ProtectedRefreshCommandState() {
            Command.RaiseCanExecuteChanged();
        }
        private ObservableCollection<ComboItemVM> m_cached_items = new ObservableCollection<ComboItemVM>();
        #endregion
        bool m_has_icons;
        int m_cached_current_item;
        private DelegateCommand<int?> m_command;
        private readonly IComboCommand m_nw_command;
    }
}
