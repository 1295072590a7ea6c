using System;
using System.Linq;


using System.Windows;
using System.Windows.Controls;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;


namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    /// <summary>
    /// View-Model for the Options Editor control
    /// </summary>
    class OptionsEditorVM : BaseVM
    {
        #region Interface

        public bool WithTree { get; set; }

        public string QueryText
        {
            get
            {
                return m_query_text; 
            }
            set
            {
                var cur_query = m_query_text;
                m_query_text = value;

                // reduce work on whitespace changes (e.g. when adding or deleting space chars by a VM/view data binding)
                var new_trim = m_query_text.Trim().ToLower();
                // Searches differing only in surrounding whitespace or letter case are treated as
                // unchanged, so the tree is not filtered again for them.
                if (cur_query != null && new_trim == cur_query.Trim().ToLower())
                    return;

                string selected_path = null;

                // An empty search removes the filter instead of filtering on an empty string, and
                // the previous selection is then restored by path because filtering may have
                // changed the selected node.
                if (new_trim == "")
                {
                    // if the search box is cleared, just clear the filter entirely, otherwise it's possible to end up 
                    // with a completely empty tree
                    Root.Filter(null);

                    // restore the last selection
                    selected_path = SelectedItem?.OptionPath;
                }
                else
                {
                    Root.Filter(new TextFilter(new_trim));
                }

                OnPropertyChanged(nameof(Root));

                // A match chosen by the filter takes precedence over restoring the earlier
                // selection.
                if (Root.TreeItemToSelect != null)
                {
                    SelectedItem = Root.TreeItemToSelect;
                }
                else if (!string.IsNullOrEmpty(selected_path))
                {
                    SelectPath(selected_path);
                }
            }
        }

        public OptionsRootVM Root { get; }

        public OptionsTreeVM SelectedItem
        {
            get
            {
                return m_selected;
            }
            set
            {
                if (m_selected != value)
                {
                    m_selected = value;

                    if (m_selected != null)
                    {
                        m_selected.IsSelected = true;
                    }

                    // A new page has different labels, so the pinned width is reset to zero and
                    // rebuilt from the widths the new labels report.
                    m_max_label_width = 0;

                    OnPropertyChanged(nameof(SelectedItem));
                    OnPropertyChanged(nameof(MaxLabelWidth));
                    OnPropertyChanged(nameof(HelpID));
                }
            }
        }

        public string HelpID
        {
            get
            {
                var path = SelectedItem?.HelpID;
                if (string.IsNullOrEmpty(path))
                    return "dlg_OPTIONS_EDITOR";

                return path;
            }
        }

        public double PanelWidth
        {
            get
            {
                return m_panel_width;
            }
            set
            {
                if (m_panel_width != value)
                {
                    m_panel_width = value;

                    OnPropertyChanged(nameof(PanelWidth));
                    OnPropertyChanged(nameof(MaxLabelWidth));
                }
            }
        }

        public GridLength MaxLabelWidth
        {
            get
            {
                // Zero means no label has reported yet, so a wide placeholder is used; otherwise
                // labels get their widest width plus 8, capped at half the panel, for example 120
                // in a 400 panel gives 128 and 300 gives 200.
                if (m_max_label_width == 0)
                    return new GridLength(1000);
                else if (m_max_label_width < m_panel_width * 0.5)
                    return new GridLength(m_max_label_width + 8);
                else
                    return new GridLength(m_panel_width * 0.5);
            }
        }

        #endregion
        #region Constructor

        /// <param name="path">
        /// The path of the selected option set in the editor, an empty path will be the root node
        /// </param>
        /// <param name="profile">
        /// A flag indicating whether to use the normal or advanced settings
        /// </param>
        public OptionsEditorVM(string path, LcUOptionSetProfile profile)
            : base("OptionsEditorVM")
        {
            WithTree = true;

            Root = new OptionsRootVM();
            Root.Profile = profile;
            Root.PopulateChildren();

            SelectPath(path);

            // deduplicate the recomputations of label width pinning
            m_width_events = new EventDeduplication();
            m_width_events.Action += (s, e) => { OnPropertyChanged(nameof(MaxLabelWidth)); };
        }

        void SelectPath ( string path )
        {
            // A null or blank path leaves the root node selected.
            if (string.IsNullOrWhiteSpace(path))
                return;

            var item = Root.Find(path);
            if (item == null)
                return;

            // Every ancestor is expanded so the selected node is visible in the tree.
            var vms = Root.GetVMPath(item.OptionPath);

            // make sure the path to the currently selected item is expanded, then select the item
            foreach (var vm in vms) { vm.IsExpanded = true; }
            if (vms.Any())
            {
                SelectedItem = vms.Last();
            }
        }

        /// <summary>
        /// Revert the option values that have been changed since the start of editing
        /// </summary>
        public void Revert ()
        {
            Root.Revert();
        }

        /// <summary>
        /// Informs the Editor VM of the width of a label in the data panel, so the pinned label width can be
        /// computed. Reports with lower width than the current value are ignored.
        /// </summary>
        public void ReportLabelWidth(double width)
        {
            var old = m_max_label_width;
            m_max_label_width = Math.Max(m_max_label_width, width);

            // Only growth in width triggers a refresh, and the deduplicator merges bursts of
            // reports from many labels into fewer recomputations.
            if (m_max_label_width > old)
                m_width_events.Trigger(this, EventArgs.Empty);
        }

        #endregion
        #region Implementation


        private EventDeduplication m_width_events;
        private OptionsTreeVM m_selected;
        private double m_panel_width;
        private double m_max_label_width;
        private string m_query_text;

        #endregion
    }
}
