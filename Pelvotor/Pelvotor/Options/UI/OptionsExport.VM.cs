/*
 * Builds a tri-state checkbox tree over the option sets so a user can choose what goes into an
 * exported option-set file. Each node keeps its parent set and index and builds its children on
 * the first read of Children. Only sub-sets with options for the root's profile become children.
 * Setting a node's check state pushes it down to built children and makes the parent recompute its
 * own state from its children. The root copies its option set, and SelectionToSet trims the copy
 * down to the checked branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    /// <summary>
    /// OptionsExport is used to configure a new option-set file.
    /// It is a copy of OptionsRoot but as it's role is different
    /// we need to keep this separate and have some repeated code.
    /// </summary>
    class OptionsExportVM : BaseVM
    {
        /// <summary>
        /// Parent node in this tree; null for the root, which also has no parent set, index or
        /// path.
        /// </summary>
        protected readonly OptionsExportVM m_parent_vm;

        protected readonly LcUOptionSet m_parent;    // Probably root most of the time
        protected readonly Int32 m_parent_idx;
        /// <summary>
        /// Dot-joined option names from the root down: a child b under a node with path a gets a.b,
        /// and a child directly under the root gets just b.
        /// </summary>
        protected readonly string m_path;

        protected LcUOptionSet m_options;
        /// <summary>
        /// Null means the children are mixed.
        /// </summary>
        private bool? m_is_checked;

        /// <summary>
        /// While held, this node's IsChecked setter ignores writes, so children that refresh their
        /// parent during a push-down can't change this node mid-loop.
        /// </summary>
        private Lockable m_update_lock = new Lockable();

        protected OptionsExportVM()
            : base("OptionsExportVM")
        {
            m_is_checked = false;
        }

        /// <summary>
        /// User name of the entry, or the internal name when that is blank; it stays null on the
        /// root.
        /// </summary>
        public string DisplayName { get; protected set; }

        private OptionsExportVM(LcUOptionSet parent_options, OptionsExportVM parent, Int32 parent_idx) : this()
        {
            m_parent_vm = parent;
            m_parent = parent_options;
            m_parent_idx = parent_idx;
            // For a plain value entry this is null, and PopulateChildren gives such a node no
            // children.
            m_options = parent_options.GetSubOptions(parent_idx);
            m_is_checked = false;

            if (m_parent_vm != null)
            {
                string name = m_parent.GetName(m_parent_idx);

                string path = m_parent_vm.m_path;
                if (!String.IsNullOrEmpty(path))
                    path += ".";
                path += name;
                m_path = path;

                string display_name = m_parent.GetUserNameW(m_parent_idx);
                if (String.IsNullOrWhiteSpace(display_name))
                    display_name = Name;

                DisplayName = display_name;
            }
        }

        public string Name
		{
            get { return m_parent.GetName(m_parent_idx); }
		}
        private List<OptionsExportVM> m_children;
        public IEnumerable<OptionsExportVM> Children
        {
            get
            {
                // Built on the first read and reused by every later read.
                if (m_children == null)
                {
                    PopulateChildren();
                }
                return m_children;
            }
        }
        private void PopulateChildren()
        {
            using (var _lock = new LcUOptionLock())
            {
                // Build a set of OptionValueVM (leaf nodes) and OptionsListVM (option sets) that
                // are valid for our profile.

                m_children = new List<OptionsExportVM>();

                // A node with no sub-set, or with an array sub-set, keeps an empty child list. The
                // root skips this test because it has no parent set.
                if (((System.Object)m_parent != (System.Object)null))
                {
                    var sub_value = m_parent.GetSubOptions(m_parent_idx);
                    if (((System.Object)sub_value == (System.Object)null) || ((sub_value.GetMyFlags() & LcUOptionSetMyFlag.eFLAG_ARRAY) != 0))
                        return;
                }

                var profile = GetRoot().Profile;
                var count = m_options.GetNumOptions();
                for (var n = 0; n != count; ++n)
                {
                    var sub = m_options.GetSubOptions(n);
                    // A null sub-set is kept too, so plain value entries show as leaves under any
                    // set that is shown.
                    if (sub == null || sub.HasOptionsForProfile(profile) || sub.HasSubOptionsForProfile(profile))
                    {
                        var child = new OptionsExportVM(m_options, this, n);
                        m_children.Add(child);
                    }
                }

                // Copy initial value to children to avoid extra ListAdd()ing later on
                using (m_update_lock.Lock())
                {
                    // Holding this node's lock stops each child's refresh of the parent from
                    // recomputing this node while its children are still being set.
                    foreach (var n in m_children)
                    {
                        n.IsChecked = m_is_checked;
                    }
                }
            }
        }
        public bool? IsChecked
        {
            get { return m_is_checked; }
            set
            {
                // Dropped while this node is pushing a value to its own children.
                if (m_update_lock.IsLocked)
                    return;

                if (m_is_checked != value)
                {
                    m_is_checked = value;
                    OnPropertyChanged("IsChecked");

                    // The parent recomputes before this node pushes down. Children not built yet
                    // pick the value up later in PopulateChildren.
                    if (m_parent_vm != null)
                        m_parent_vm.RefreshCheckedState();

                    // Set children to same as parent
                    if (m_children != null && value != null)
                    {
                        using (m_update_lock.Lock())
                        {
                            foreach (var n in m_children)
                            {
                                n.IsChecked = m_is_checked;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// True when all children are true, false when none are, and null otherwise; for example,
        /// children true and false give null. A null child ends the scan at once. Setting IsChecked
        /// here chains the recompute up through each ancestor, and a node with no built children is
        /// left as it is.
        /// </summary>
        private void RefreshCheckedState()
        {
            bool none = true;
            bool all = true;

            if (m_children != null)
            {
                // Collect info about our children
                foreach (var vm in m_children)
                {
                    if (vm.IsChecked == null)
                    {
                        IsChecked = null;
                        return;
                    }

                    none &= (vm.IsChecked == false);
                    all &= (vm.IsChecked == true);
                }

                if (all)
                {
                    IsChecked = true;
                }
                else if (none)
                {
                    IsChecked = false;
                }
                else
                {
                    IsChecked = null;
                }
            }
        }
        /// <summary>
        /// Walks up the parent chain, which only the root override ends, so a node needs a root
        /// above it.
        /// </summary>
        public virtual OptionsExportRootVM GetRoot()
        {
            return m_parent_vm.GetRoot();
        }

        /// <summary>
        /// Remove any option that is not checked from the option-set.
        /// </summary>
        protected void StripUnusedOptions(LcUExOptionSet copyset)
        {
            if (m_children != null)
            {
                // Each removal shifts later entries down by one, so the copy index is the original
                // index minus the removals so far. For example, removing children 1 and 3 hits
                // copy indexes 1 and then 2.
                int strip_count = 0;
                foreach (OptionsExportVM child in m_children)
                {
                    if (child.IsChecked == false)
                    {
                        copyset.RemoveOption(child.m_parent_idx - strip_count);
                        ++strip_count;
                    }
                    else if (child.IsChecked == null)
                    {
                        var sub = copyset.GetSubOptions(child.m_parent_idx - strip_count) as LcUExOptionSet;
                        child.StripUnusedOptions(sub);
                    }
                }

                // Second pass: entries with no child node, such as those skipped for the profile,
                // are removed by name. A node whose children were never built skips both passes
                // and is kept whole.
                int copyset_count = copyset.GetNumOptions();
                // The index advances only when nothing was removed, because a removal moves the
                // next entry into slot n.
                for (int n = 0; n < copyset_count; )
                {
                    var child_name = copyset.GetName(n);
                    var found = m_children.Any(c => c.Name == child_name);
                    if (!found)
                    {
                        copyset.RemoveOption(n);
                        --copyset_count;
                    }
                    else
                    {
                        ++n;
                    }
                }
            }
        }
    }

    class OptionsExportRootVM : OptionsExportVM
    {
        public LcUOptionSetProfile Profile { get; set; }

        /// <summary>
        /// True when the root is checked or mixed, that is, when at least one option is selected.
        /// </summary>
        public bool SomeSelected
		{
            get { return IsChecked != false; }
		}
        public OptionsExportRootVM()
            : base()
        {
            // The root works on the top of the option tree, fetched under the option lock.
            using (var _lock = new LcUOptionLock())
            {
                m_options = LcUOption.GetRoot(_lock);
            }

            // Re-raises SomeSelected on each IsChecked change so that bindings to it refresh.
            this.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "IsChecked")
                {
                    OnPropertyChanged("SomeSelected");
                }
            };
        }

        public override OptionsExportRootVM GetRoot()
        {
            return this;
        }

        public LcUExOptionSet SelectionToSet()
        {
            LcUExOptionSet copyset = null;

            using (var _lock = new LcUOptionLock())
            {
                // The copy is taken inside the lock scope, and trimming runs after that scope
                // ends.
                copyset = (LcUExOptionSet)m_options.Copy();
            }

            StripUnusedOptions(copyset);

            return copyset;
        }
    }
}
