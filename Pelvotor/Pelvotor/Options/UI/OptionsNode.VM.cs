/*
 * Base view-model for each entry in the options tree. It holds the parent set and index through
 * which every read and write of the entry goes. The constructor builds the dotted path and a
 * display name with a units suffix found from the class name. It also reads from the tree root
 * whether locks can be edited. Lock state comes from the entry's user flags, and property
 * refreshes are routed up to the nearest tree node and then down its branch.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using System;
using System.Windows.Input;

namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    abstract class OptionNodeVM : BaseVM
    {
        protected readonly OptionsListVM m_parent_vm;

        protected readonly LcUOptionSet m_parent;
        protected readonly Int32 m_parent_idx;
        protected readonly string m_path;

        public OptionNodeVM()
            : base("OptionNodeVM")
        {
            // The parameterless form marks the node as having no entry in a parent set.
            m_parent_idx = -1;
        }
        public OptionNodeVM(LcUOptionSet parent, OptionsListVM parent_node, Int32 parent_idx)
            : base("OptionNodeVM")
        {
            m_parent_vm = parent_node;
            m_parent = parent;
            m_parent_idx = parent_idx;

            // GetTreeNode walks up the parents, so this form needs an OptionsTreeVM above the
            // node. The lock-edit setting is read once here.
            CanEditLocks = GetTreeNode().GetRoot().EditLocks;
            ToggleLockState = new Syncfusion.Windows.Shared.DelegateCommand(DoToggleLockState);

            if (m_parent_vm != null)
            {
                string name = m_parent.GetName(m_parent_idx);

                string path = m_parent_vm.m_path;
                if (!String.IsNullOrEmpty(path))
                    path += ".";
                path += name;
                m_path = path;

                // The display name is the user name, or the internal name when that is blank,
                // followed by any units suffix for the class.
                string unit_check = "";
                ClassName = m_parent.GetClassName(m_parent_idx);
                if (!String.IsNullOrEmpty(ClassName))
                    unit_check = ClassnameUnitsSuffix.Lookup(ClassName);

                string display_name = m_parent.GetUserNameW(m_parent_idx);
                if (String.IsNullOrWhiteSpace(display_name))
                    display_name = Name;

                DisplayName = display_name + unit_check;
            }
        }
        public string DisplayName { get; protected set; }
        public string ClassName { get; }

        public string Name
        {
            get { return m_parent.GetName(m_parent_idx); }
        }
        public string OptionPath
        {
            get { return m_path; }
        }
        public virtual bool IsEnabled
        {
            get
            {
                // The VariantData is only passed to IsDisabled and disposed after the call. A
                // perma-locked entry also counts as disabled.
                using (var vd = new VariantData())
                    return !m_parent.IsDisabled(m_parent_idx, vd) && !IsPermaLocked;
            }
        }
        public bool CanEditLocks { get; }
        /// <summary>
        /// A locked entry is perma-locked when locks can't be edited and editable-locked when they
        /// can, so the two are never both true.
        /// </summary>
        public bool IsPermaLocked
        {
            get { return !CanEditLocks && m_parent.GetUserFlags(m_parent_idx).HasFlag(LcUOptionSetUserFlag.eFLAG_LOCKED); }
        }
        public bool IsEditableLocked
        {
            get { return CanEditLocks && m_parent.GetUserFlags(m_parent_idx).HasFlag(LcUOptionSetUserFlag.eFLAG_LOCKED); }
        }
        public abstract void Reload();
        public abstract void Revert();

        public ICommand ToggleLockState { get; }

        public virtual bool IsInFilter(TextFilter query)
        {
            return NameMatchesFilter(query);
        }
        protected bool NameMatchesFilter(TextFilter query)
        {
            return DisplayName != null && query.Matches(DisplayName);
        }
        private void DoToggleLockState(object obj)
        {
            var flags = m_parent.GetUserFlags(m_parent_idx);

            // toggle
            bool new_lock_state = ((flags & LcUOptionSetUserFlag.eFLAG_LOCKED) == 0);

            // Clears the locked bit and sets it again only if it was clear before, keeping every
            // other user flag.
            var new_flags = (flags & ~LcUOptionSetUserFlag.eFLAG_LOCKED) | (new_lock_state ? LcUOptionSetUserFlag.eFLAG_LOCKED : 0);
            m_parent.SetUserFlags(m_parent_idx, new_flags);

            // Only IsEditableLocked is raised; the root treats it as a lock change.
            OnPropertyChanged("IsEditableLocked");
        }
        /// <summary>
        /// Walks up to the nearest OptionsTreeVM parent and refreshes from there down its branch. A
        /// node with no parent refreshes only itself.
        /// </summary>
        protected void RefreshImpl(string property_name)
        {
            if (m_parent_vm != null)
            {
                if (m_parent_vm is OptionsTreeVM)
                {
                    m_parent_vm.RefreshProperty(property_name);
                }
                else
                {
                    m_parent_vm.RefreshImpl(property_name);
                }
            }
            else
            {
                RefreshProperty(property_name);
            }
        }
        /// <summary>
        /// Returns the closest ancestor that is an OptionsTreeVM, never this node itself, or null
        /// when there is none.
        /// </summary>
        protected OptionsTreeVM GetTreeNode()
        {
            var me = (m_parent_vm as OptionsTreeVM);
            if (me != null)
            {
                return me;
            }
            else if (m_parent_vm != null)
            {
                return m_parent_vm.GetTreeNode();
            }
            return null;
        }
        public virtual void RefreshProperty(string property_name)
        {
            base.OnPropertyChanged(property_name);
        }
    }
}
