using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Based on the Model class "SimulationTaskType", a few entries removed
    /// No category tags either.
    /// </summary>
    public class SimulationTaskTypeVM : NameBaseVM
    {
        public SimulationTaskTypeVM(SimulationTaskType taskType, ConfigureTabVM configTab) : base(configTab)
        {
            m_config_tab = configTab;
            UpdateProperties(taskType);
        }

        // 0. stop circular event triggers - if the UI is to update, but the model was the one that triggered the UI to update - when the UI updates the model
        //    we RECALCULATE all PROPERTIES everytime not just the one that was trying to update, since during this recalculation the UI may be modified
        //    and we need to re-get the model (otherwise replacing the status below would actually undo the previous change from the recalculation) we use the lock
        private ConfigureTabVM m_config_tab;
        /// <summary>
        /// While this object is alive, reloads of the configure tab are turned off, and Dispose
        /// turns them back on, even if the model update throws.
        /// </summary>
        private class ConfigureTabVMReloadLock : IDisposable
        {
            public ConfigureTabVMReloadLock(ConfigureTabVM vm) { m_vm = vm; m_vm.SetReload(false); }
            public void Dispose() { m_vm.SetReload(true); }
            private ConfigureTabVM m_vm;
        }


        #region Simulation Statuses

        // 1. update statuses

        #region Start
        private SimulationStatusVM m_start_status;
        public SimulationStatusVM StartStatus
        {
            get { return m_start_status; }
            set
            {
                if (m_start_status != value)
                {
                    // The lock stops the model-change event this setter raises from reloading this
                    // VM part-way through the replacement.
                    using (new ConfigureTabVMReloadLock(m_config_tab))
                    {
                        // full model update here - to save the leaky Database, we dont allow the user to update the status from edit to edit - only when they hit 'Configure'
                        // basically: make a copy of the existing status by replacing the model object, then calculate a differential to go from one to the other, and act accordingly
                        // this recalculation wont be too expensive either - since we cache the data

                        m_start_status = value;
                        DocumentTimeliner t = Autodesk.Pelvotor.Api.Application.MainDocument.GetTimeliner();
                        // The task type is found by this VM's current Name, so the name must match
                        // the model or the lookup fails.
                        SimulationTaskType copy = t.SimulationTaskTypeFindByDisplayName(this.Name);
                        SimulationTaskType edited_copy = copy.CreateCopy();
                        UpdateModelStatus(edited_copy.StartStatus, value.UserAppearanceName, value.AppearanceMode);
                        // The whole task type is replaced with an edited copy rather than changed
                        // in place.
                        t.SimulationTaskTypeReplaceWithCopy(t.SimulationTaskTypes.IndexOf(copy), edited_copy);
                    }
                }
            }
        }
        #endregion

        #region End
        private SimulationStatusVM m_end_status;
        public SimulationStatusVM EndStatus
        {
            get { return m_end_status; }
            set
            {
                if (m_end_status != value)
                {
                    using (new ConfigureTabVMReloadLock(m_config_tab))
                    {
                        // full model update here - to save the leaky Database, we dont allow the user to update the status from edit to edit - only when they hit 'Configure'
                        // basically: make a copy of the existing status by replacing the model object, then calculate a differential to go from one to the other, and act accordingly
                        // this recalculation wont be too expensive either - since we cache the data

                        m_end_status = value;
                        DocumentTimeliner t = Autodesk.Pelvotor.Api.Application.MainDocument.GetTimeliner();
                        SimulationTaskType copy = t.SimulationTaskTypeFindByDisplayName(this.Name);
                        SimulationTaskType edited_copy = copy.CreateCopy();
                        UpdateModelStatus(edited_copy.EndStatus, value.UserAppearanceName, value.AppearanceMode);
                        t.SimulationTaskTypeReplaceWithCopy(t.SimulationTaskTypes.IndexOf(copy), edited_copy);
                    }
                }
            }
        }
        #endregion

        #region Under Run
        private SimulationStatusVM m_under_run_status;
        public SimulationStatusVM UnderRunStatus
        {
            get { return m_under_run_status; }
            set
            {
                if (m_under_run_status != value)
                {
                    using (new ConfigureTabVMReloadLock(m_config_tab))
                    {
                        // full model update here - to save the leaky Database, we dont allow the user to update the status from edit to edit - only when they hit 'Configure'
                        // basically: make a copy of the existing status by replacing the model object, then calculate a differential to go from one to the other, and act accordingly
                        // this recalculation wont be too expensive either - since we cache the data

                        m_under_run_status = value;
                        DocumentTimeliner t = Autodesk.Pelvotor.Api.Application.MainDocument.GetTimeliner();
                        SimulationTaskType copy = t.SimulationTaskTypeFindByDisplayName(this.Name);
                        SimulationTaskType edited_copy = copy.CreateCopy();
                        UpdateModelStatus(edited_copy.UnderrunStatus, value.UserAppearanceName, value.AppearanceMode);
                        t.SimulationTaskTypeReplaceWithCopy(t.SimulationTaskTypes.IndexOf(copy), edited_copy);
                    }
                }
            }
        }
        #endregion

        #region Over Run
        private SimulationStatusVM m_over_run_status;
        public SimulationStatusVM OverRunStatus
        {
            get { return m_over_run_status; }
            set
            {
                if (m_over_run_status != value)
                {
                    using (new ConfigureTabVMReloadLock(m_config_tab))
                    {
                        // full model update here - to save the leaky Database, we dont allow the user to update the status from edit to edit - only when they hit 'Configure'
                        // basically: make a copy of the existing status by replacing the model object, then calculate a differential to go from one to the other, and act accordingly
                        // this recalculation wont be too expensive either - since we cache the data

                        m_over_run_status = value;
                        DocumentTimeliner t = Autodesk.Pelvotor.Api.Application.MainDocument.GetTimeliner();
                        SimulationTaskType copy = t.SimulationTaskTypeFindByDisplayName(this.Name);
                        SimulationTaskType edited_copy = copy.CreateCopy();
                        UpdateModelStatus(edited_copy.OverrunStatus, value.UserAppearanceName, value.AppearanceMode);
                        t.SimulationTaskTypeReplaceWithCopy(t.SimulationTaskTypes.IndexOf(copy), edited_copy);
                    }
                }
            }
        }
        #endregion

        #region Simulation Start
        private SimulationStatusVM m_simulation_start_status;
        public SimulationStatusVM SimulationStartStatus
        {
            get { return m_simulation_start_status; }
            set
            {
                if (m_simulation_start_status != value)
                {
                    using (new ConfigureTabVMReloadLock(m_config_tab))
                    {
                        // full model update here - to save the leaky Database, we dont allow the user to update the status from edit to edit - only when they hit 'Configure'
                        // basically: make a copy of the existing status by replacing the model object, then calculate a differential to go from one to the other, and act accordingly
                        // this recalculation wont be too expensive either - since we cache the data

                        m_simulation_start_status = value;
                        DocumentTimeliner t = Autodesk.Pelvotor.Api.Application.MainDocument.GetTimeliner();
                        SimulationTaskType copy = t.SimulationTaskTypeFindByDisplayName(this.Name);
                        SimulationTaskType edited_copy = copy.CreateCopy();
                        UpdateModelStatus(edited_copy.SimulationStartStatus, value.UserAppearanceName, value.AppearanceMode);
                        t.SimulationTaskTypeReplaceWithCopy(t.SimulationTaskTypes.IndexOf(copy), edited_copy);
                    }
                }
            }
        }

        #endregion

        // 2. update model
        protected override void UpdateNameToModel(string newName) // editing the name doesn't trigger an event to change it back
        {
            DocumentTimeliner t = Autodesk.Pelvotor.Api.Application.MainDocument.GetTimeliner();
            SimulationTaskType copy = t.SimulationTaskTypeFindByDisplayName(this.Name);
            // The old Name is used for lookup because the VM name is updated only later, when the
            // model raises its change.
            t.SimulationTaskTypeEditDisplayName(t.SimulationTaskTypes.IndexOf(copy), newName);
        }
        #endregion

        #region Existing Model -> VM

        // if the model is updated externally, we need to update the view model
        public void UpdateProperties(SimulationTaskType newType)
        {
            SetNameFromModel(newType.DisplayName);
            // Each status field is replaced only when it differs, so unchanged bindings are not
            // notified again.
            if (CompareStatus(newType.StartStatus, m_start_status))
            { m_start_status = TryGetStatus(newType.StartStatus); OnPropertyChanged(PropertyUtils.GetName(() => this.StartStatus)); }
            if (CompareStatus(newType.EndStatus, m_end_status))
            { m_end_status = TryGetStatus(newType.EndStatus); OnPropertyChanged(PropertyUtils.GetName(() => this.EndStatus)); }
            if (CompareStatus(newType.UnderrunStatus, m_under_run_status))
            { m_under_run_status = TryGetStatus(newType.UnderrunStatus); OnPropertyChanged(PropertyUtils.GetName(() => this.UnderRunStatus)); }
            if (CompareStatus(newType.OverrunStatus, m_over_run_status))
            { m_over_run_status = TryGetStatus(newType.OverrunStatus); OnPropertyChanged(PropertyUtils.GetName(() => this.OverRunStatus)); }
            if (CompareStatus(newType.SimulationStartStatus, m_simulation_start_status))
            { m_simulation_start_status = TryGetStatus(newType.SimulationStartStatus); OnPropertyChanged(PropertyUtils.GetName(() => this.SimulationStartStatus)); }

        }

        // is this statusVM different from this status
        private bool CompareStatus(SimulationStatus status, SimulationStatusVM statusVm)
        {
            // A null status or VM on either side counts as different, so the first load always
            // fills every field.
            if (statusVm == null || status == null) // if one has a value, and not the other
                return true;

            // if this is a hidden or default, or none value, we need to compare the ENUM values
            if (status.AppearanceMode != SimulationAppearanceMode.CustomAppearance && status.AppearanceMode == statusVm.AppearanceMode)
                return false;

            // if this is a user appearance, we need to compare the names (here matching the model responds with the correct appearance)
            if (status.SimulationAppearanceName == statusVm.UserAppearanceName)
                return false;

            return true; // everything else implies they are different, or there was a mismatch in one of the above cases
        }

        // turn an arbiratary status into a known version - or the default one
        private SimulationStatusVM TryGetStatus(SimulationStatus status)
        {
            var find = m_config_tab.FindStatus(status);
            // Statuses with no match fall back to the first binding status, so BindingStatuses
            // must never be empty.
            return find ?? m_config_tab.BindingStatuses[0];
        }
        private void UpdateModelStatus(SimulationStatus status, string name, SimulationAppearanceMode mode)
        {
            // Both fields are always written, so the name is still set for modes other than
            // CustomAppearance.
            status.SimulationAppearanceName = name;
            status.AppearanceMode = mode;
        }
        #endregion
    }
}
