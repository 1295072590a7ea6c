/*
 * View-model for one option set in the options editor; its children are leaf value nodes and
 * nested option-set nodes. Children are built lazily under the option lock, limited to the current
 * profile, and sorted by display name unless the set is flagged as ordered. Filtering recurses
 * into nested sets and replaces FilteredData, which is what the UI shows. The change id recorded
 * at build time lets Revert skip unchanged sets. Reload and RefreshProperty walk down only the
 * children already built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Syncfusion.Windows.Shared;

namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    class OptionsListVM : OptionNodeVM
    {
        /// <summary>
        /// Null until first built; most members take null to mean there are no children to visit.
        /// </summary>
        private List<OptionNodeVM> m_data;
        /// <summary>
        /// Falls back to all children until a filter replaces it.
        /// </summary>
        private IEnumerable<OptionNodeVM> m_filtered_data;
        private bool m_is_custom;
        /// <summary>
        /// Change id of the set at build time, compared by HasChanges.
        /// </summary>
        private UInt32 m_change_id;
        private string m_help_id;

        /// <summary>
        /// Default constructor, used by derived classes
        /// </summary>
        public OptionsListVM()
        {
        }

        /// <summary>
        /// VM for an option-set
        /// </summary>
        public OptionsListVM(LcUOptionSet parent_set, OptionsListVM parent, int parent_idx)
            : base(parent_set, parent, parent_idx)
        {
            m_is_custom = false;
            m_change_id = 0;
            m_help_id = String.Empty;
        }

        /// <summary>
        /// Reading this builds the children. A set with no children counts as disabled, because Any
        /// on an empty sequence is false.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled && Data.Any(d => d.IsEnabled);
            }
        }

        /// <summary>
        /// Gets the children of this entry as OptionVM entries.
        /// </summary>
        public IEnumerable<OptionNodeVM> Data
        {
            get
            {
                if (m_data == null)
                {
                    BuildData();
                }
                return m_data;
            }
        }
        public IEnumerable<OptionNodeVM> FilteredData
        {
            get
            {
                if (m_filtered_data == null)
                {
                    // Reading FilteredData before any filter has run builds the children through
                    // Data.
                    m_filtered_data = Data;
                }
                return m_filtered_data;
            }
            protected set
            {
                m_filtered_data = value;
                OnPropertyChanged("FilteredData");
            }
        }
        /// <summary>
        /// Flag to indicate that this option set has a custom option.
        /// </summary>
        public bool IsCustom
        {
            get
            {
                // The custom flag is only recorded during the build, so reading it triggers one.
                if (m_data == null)
                {
                    BuildData();
                }
                return m_is_custom;
            }
        }
        /// <summary>
        /// Help ID
        /// </summary>
        public string HelpID
        {
            get { return m_help_id; }
        }
        private void BuildData()
        {
            using (var _lock = new LcUOptionLock())
            {
                m_data = new List<OptionNodeVM>();

                var sub_value = m_parent.GetSubOptions(m_parent_idx);

                m_change_id = sub_value.GetChangeId();
                m_is_custom = sub_value.HasCustomOption();
                m_help_id = sub_value.GetHelpId();

                // Array sets admit every sub-set as a child; other sets admit only sub-sets
                // flagged composite.
                bool internal_options = (sub_value.GetMyFlags() & LcUOptionSetMyFlag.eFLAG_ARRAY) != 0;
                OptionsTreeVM root = GetTreeNode();
                // With no tree node above, the normal profile is used.
                LcUOptionSetProfile profile = LcUOptionSetProfile.ePROFILE_NORMAL;
                if (((System.Object)root != (System.Object)null))
                {
                    profile = root.GetRoot().Profile;
                }
                
                var count = sub_value.GetNumOptions();
                for (var n = 0; n != count; ++n)
                {
                    // Check whether we have options or suboptions for our profile
                    var subProfile = sub_value.GetProfile(n);
                    // An entry is kept when its profile is the current one or the normal profile.
                    // Under a profile P, entries tagged P or normal stay and all others are
                    // skipped.
                    if (subProfile != profile && subProfile != LcUOptionSetProfile.ePROFILE_NORMAL)
                    {
                        // Not valid for us
                        continue;
                    }

                    var sub = sub_value.GetSubOptions(n);
                    if (sub == null)
                    {
                        // Just a normal option
                        VariantData default_value = new VariantData();
                        // A value entry becomes a child only if its value can be read into
                        // default_value.
                        if (sub_value.GetDataValue(n, default_value))
                        {
                            var child = new OptionDataVM(sub_value, this, n, default_value);
                            m_data.Add(child);
                            // Each new node is reported up the parent chain so that the root can
                            // subscribe to its changes.
                            ReportVMCreated(child);
                        }
                    }
                    else if (internal_options || (sub_value.GetFlags(n) & LcUOptionSetFlag.eFLAG_COMPOSITE) != 0)
                    {
                        // A nested set is added only if it or its descendants have options for the
                        // profile, so empty branches are hidden.
                        if (sub.HasOptionsForProfile(profile) || sub.HasSubOptionsForProfile(profile))
                        {
                            var child = new OptionsListVM(sub_value, this, n);
                            m_data.Add(child);
                            ReportVMCreated(child);
                        }
                    }
                }

                // User options are sorted by name
                if ((sub_value.GetMyFlags() & LcUOptionSetMyFlag.eFLAG_ORDERED) == 0)
                {
                    // Sorting builds a new list, so FilteredData is assigned only after it.
                    m_data = m_data.OrderBy(c => c.DisplayName).ToList();
                }
                FilteredData = m_data;
            }
        }
        public virtual void Filter(TextFilter query)
        {
            // A custom-option set whose children were never built shows as empty while filtering,
            // and Data is not read for it.
            if (m_data == null && (m_parent.GetSubOptions(m_parent_idx).GetMyFlags() & LcUOptionSetMyFlag.eFLAG_CUSTOM_OPTION) != 0)
            {
                // Can't bind this option set, so treat as empty when filtering
                FilteredData = new List<OptionNodeVM>();
            }
            else
            {
                // Nested sets are filtered first, because their IsInFilter reads the FilteredData
                // this loop sets.
                foreach (var vm in Data)
                {
                    if (vm is OptionsListVM)
                    {
                        ((vm as OptionsListVM)).Filter(query);
                    }
                }
                if (query == null)
                {
                    FilteredData = m_data;
                }
                else if (NameMatchesFilter(query))
                {
                    FilteredData = m_data;
                }
                else
                {
                    // Otherwise FilteredData becomes a deferred LINQ query that is evaluated again
                    // each time it is enumerated.
                    FilteredData = Data.Where(data => data.IsInFilter(query));
                }
            }
        }
        public override bool IsInFilter(TextFilter query)
        {
            // A set passes when its name matches or any child survived its filter, so the parents
            // of a match stay visible.
            return NameMatchesFilter(query) || FilteredData.Any();
        }
        protected void MatchAllOptions()
        {
            // Clears filtering on this set and on every built nested set; a node with no parent
            // set is left as it is.
            if (m_parent != null)
            {
                FilteredData = m_data;
            }
            else
            {
                // Sitll empty
                return;
            }

            if (m_data != null)
            {
                foreach (var vm in m_data)
                {
                    if (vm is OptionsListVM)
                    {
                        (vm as OptionsListVM).MatchAllOptions();
                    }
                }
            }
        }
        /// <summary>
        /// Hands the node up the chain until an override handles it; with no override, it is
        /// dropped at the top.
        /// </summary>
        protected virtual void ReportVMCreated(OptionNodeVM vm)
        {
            if (m_parent_vm != null)
            {
                m_parent_vm.ReportVMCreated(vm);
            }
        }
        /// <summary>
        /// Raises the change on this node and then on each built descendant, so one call refreshes
        /// a whole branch.
        /// </summary>
        public override void RefreshProperty(string property_name)
        {
            base.RefreshProperty(property_name);

            // Refresh our children
            if (m_data != null)
            {
                foreach (var c in m_data)
                {
                    c.RefreshProperty(property_name);
                }
            }
        }
        public void Reset()
        {
            // Reset value in OptionSet
            LcUOption.ResetToDefaults(m_path);

            // Reload value in children
            Reload();

            // Refresh our IsEnabled property as the reset changes this
            RefreshProperty("IsEnabled");
        }
        public override void Reload()
        {
            if (m_data != null)
            {
                foreach (var data in m_data)
                {
                    data.Reload();
                }
            }
        }
        /// <summary>
        /// Children are reverted only when the set's change id differs from the one seen at build.
        /// A node with no parent set always counts as changed.
        /// </summary>
        public override void Revert()
        {
            if (HasChanges())
            {
                if (m_data != null)
                {
                    foreach (var data in m_data)
                    {
                        data.Revert();
                    }
                }
            }
        }
        public void ExecuteCustom()
        {
            var sub_set = m_parent.GetSubOptions(m_parent_idx);
            sub_set.DoCustomOption();
        }
        protected bool HasChanges()
        {
            if ((object)m_parent == null)
            {
                return true;
            }
            var sub_set = m_parent.GetSubOptions(m_parent_idx);
            return m_change_id != sub_set.GetChangeId();
        }
    }
}
