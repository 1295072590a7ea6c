/*
 * Root of the options editor tree. It is bound to the top of the option tree and holds editor-wide
 * settings such as the profile and whether locks can be edited. Every node created below reports
 * to it. It watches their property changes to collect options that need a restart, note lock
 * edits, and pass each change to a deduplicating trigger that drives kernel updates. ShowWarnings
 * asks about lock changes, lists the restart items, and then clears that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.OdViewDll;

namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    using PelvoTor.OdViewDll;
    class OptionsRootVM : OptionsTreeVM
    {
        // Deduplication support
        private EventDeduplication m_root_prop_changes;

        /// <summary>
        /// Display names of changed options that need a restart, each kept once.
        /// </summary>
        private List<string> m_restart_items;

        public OptionsRootVM()
        {
            using (var _lock = new LcUOptionLock())
            {
                m_options = LcUOption.GetRoot(_lock);
            }

            m_root_prop_changes = new EventDeduplication();
            m_root_prop_changes.Action += DataPropertiesChanged;

            m_restart_items = new List<string>();
        }

        public OptionsTreeVM TreeItemToSelect { get; set; }
        public LcUOptionSetProfile Profile { get; set; }
        public bool EditLocks { get; set; }

        public bool ModifiedLocks { get; private set; }

        /// <summary>
        /// Ends the upward hand-off, so every node reported from below is subscribed here.
        /// </summary>
        protected override void ReportVMCreated(OptionNodeVM vm)
        {
            vm.PropertyChanged += DataVM_PropertyChanged;
        }
        public override void Filter(TextFilter query)
        {
            TreeItemToSelect = null;

            base.Filter(query);
        }
        private void DataVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionDataVM data_vm && e.PropertyName == "Value" && data_vm.NeedsRestart)
            {
                // Keep restart list up to date
                var name = data_vm.DisplayName;
                if (!m_restart_items.Contains(name))
                {
                    m_restart_items.Add(name);
                }
            }
            if (sender is OptionNodeVM && e.PropertyName == "IsEditableLocked")
            {
                ModifiedLocks = true;
            }

            m_root_prop_changes.Trigger(sender, e);
        }

        private void DataPropertiesChanged(object sender, EventArgs e)
        {
            // The kernel is updated only while a main document has a state.
            if (Application.MainDocument?.State != null)
            {
                DoKernelUpdate();
            }
        }

        private void DoKernelUpdate()
        {
            Bridge.DoKernelUpdate();
        }

        public bool ShowWarnings()
        {
            if (ModifiedLocks)
            {
                // Answering No returns false before the restart list is shown or cleared.
                if (NWMessageBox.Show(Application.Resources.GetStringSafe("OptionsEditor_LocksChangedWarning"), DialogButtons.YesNo) == NWDialogResult.No)
                    return false;
            }

            if (m_restart_items.Any())
            {
                // Let user know they need to restart
                if (Application.MainDocument?.State != null)
                {
                    var item_list = string.Join(", ", m_restart_items);
                    // The restart warning needs an open document, but the list is cleared either
                    // way.
                    NWMessageBox.Show(string.Format(Application.Resources.GetStringSafe("RoamerGui_OptionsRestartWarning{0}"), item_list));
                }
            }
            m_restart_items.Clear();
            return true;
        }
        public override OptionsRootVM GetRoot()
        {
            return this;
        }
        public OptionsTreeVM Find(string path)
        {
            var list = GetVMPath(path);
            if (list != null)
            {
                // The last node in the path is the target, and LastOrDefault gives null for an
                // empty path.
                return list.LastOrDefault();
            }
            return null;
        }
        public IEnumerable<OptionsTreeVM> GetVMPath(string path)
        {
            return FindEx(path);
        }
        protected override void DisposeManaged()
        {
            base.DisposeManaged();
        }
    }
}
