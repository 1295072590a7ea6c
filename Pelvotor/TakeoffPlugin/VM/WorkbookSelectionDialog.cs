/*
 * Base view model for a modal dialog that picks one entry from AvailableEntities. Subclasses fill
 * the list and override OnDialogAccepted. Showing the dialog selects the first entry, and
 * cancelling clears the selection. Accepting is enabled only while an entry is selected. Each
 * selection change raises IsAcceptingEnabledChanged and then PropertyChanged.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Takeoff;
    using Autodesk.Pelvotor.Gui.Common.VM;
    using Autodesk.Pelvotor.Gui.Utilities;

    /// <summary>
    /// Pairs an entity id with the name shown for it in the dialog.
    /// </summary>
    public class AvailableEntityInfo
    {
        public AvailableEntityInfo(long id, string name)
        {
            EntityId = id;
            EntityName = name;
        }

        public long EntityId { get; set; }
        public string EntityName { get; set; }
    }

    public class WorkbookSelectionDialogBaseVM : BaseVM, IModalAcceptCancelVM
    {
        #region ctor

        public WorkbookSelectionDialogBaseVM()
            : base("WorkbookSelectionDialogBaseVM")
        { }
        #endregion
        #region implementation
        public virtual void OnDialogAccepted(object param) { }

        public bool IsAcceptingEnabled(object param)
        {
            return SelectedAvailableEntity != null;
        }

        public event EventHandler<EventArgs> IsAcceptingEnabledChanged;

        public void OnDialogCancelled(object param)
        {
            CleanSession();
        }

        public void OnDialogShowing(object param)
        {
            // Indexing [0] throws on an empty list, so AvailableEntities must be filled before the
            // dialog is shown.
            SelectedAvailableEntity = AvailableEntities[0];
        }

        #endregion
        #region properties
        public AvailableEntityInfo SelectedAvailableEntity
        {
            get { return m_selected_available_entities; }
            set
            {
                // Compares references, so assigning the instance that is already selected raises
                // no events.
                if (value != m_selected_available_entities)
                {
                    m_selected_available_entities = value;
                    OnIsAcceptingEnableChanged();
                    OnPropertyChanged(PropertyUtils.GetName(() => SelectedAvailableEntity));
                }
            }
        }
        #region private_properties
        // List of entities that are available at the time when we opened the dialog
        public List<AvailableEntityInfo> AvailableEntities
        {
            get
            {
                // Created on first read, so callers never get null and can add to the list
                // directly.
                if (m_available_eneities == null)
                {
                    m_available_eneities = new List<AvailableEntityInfo>();
                }
                return m_available_eneities;
            }
        }
        #endregion
        #endregion
        #region Private
        private List<AvailableEntityInfo> m_available_eneities = null;
        private AvailableEntityInfo m_selected_available_entities = null;
        private void CleanSession()
        {
            SelectedAvailableEntity = null;
        }
        private void OnIsAcceptingEnableChanged()
        {
            if (IsAcceptingEnabledChanged != null)
            {
                // Raised with this object as the sender and null event arguments.
                IsAcceptingEnabledChanged(this, null);
            }
        }
        #endregion
    }
}
