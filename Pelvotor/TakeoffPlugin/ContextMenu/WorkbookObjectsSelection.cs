/*
 * Turns the model items selected in the scene into a selection in the takeoff workbook. Selected
 * items become GUIDs, GUIDs become takeoff object rows, and the parents of those rows give the
 * candidate items, or in resource view the step resources under them. No candidate clears the
 * takeoff selection, one is selected directly, and several open a modal dialog for the user to
 * pick. The chosen item or step resource then narrows the object pane selection to the objects or
 * object resources that belong to it. Two lazily created dialog view models are shared static
 * state and are refilled on each run.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.Gui.Common.View;
using System.Windows;
using System.Collections.Generic;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.ContextMenu
{
    public static class WorkbookObjectsSelection
    {
        /// <summary>
        /// Backing fields for the two dialog view models; each is created once and reused, with its
        /// entity list refilled on every call.
        /// </summary>
        private static WorkbookSelectionDialogBaseVM m_item_selection_dialog = null, m_resource_selection_dialog = null;

        /// <summary>
        /// The command is enabled exactly when the quantification command check passes; no other
        /// condition is applied.
        /// </summary>
        public static CommandState CanExecute()
        {
            if (!ModelTakeoff.CanExecuteQuantificationCmd())
            {
                return new CommandState(false);
            }
            return new CommandState(true);
        }

        /// <summary>
        /// The workbook window's view mode chooses between the item path and the step resource
        /// path. The pane is focused and the object pane updated only when the tree step reports
        /// success. Always returns 0.
        /// </summary>
        public static int Execute()
        {
            // Read once up front and reused for both the tree lookup and the object pane lookup.
            List<Guid> _guids = GetAllModelItemsGuids();

            if (TakeoffWorkbookWindowVM.Instance.IsItemView)
            {
                // Stays -1 unless a single match or a dialog pick sets it; a -1 makes the object
                // pane step return early.
                long item_id = -1;
                if (SelectItemInWorkbookTreeList(_guids, out item_id))
                {
                    TakeoffWorkbookPanePlugin.MyPlugin.KeyboardFocus();
                    SelectObjectsInWorkbookObjectPane(_guids, item_id);
                }
            }
            else
            {
                long resource_id = -1;
                if (SelectStepResourceInWorkbookTreeList(_guids, out resource_id))
                {
                    TakeoffWorkbookPanePlugin.MyPlugin.KeyboardFocus();
                    SelectObjectResourcesInWorkbookObjectPane(_guids, resource_id);
                }
            }
            return 0;
        }

        /// <summary>
        /// Collects the instance GUIDs of the current scene selection. It skips null entries, items
        /// with an empty GUID, items without a parent and items whose parent is an insert. Order
        /// follows the selection, and duplicates are not removed here.
        /// </summary>
        private static List<Guid> GetAllModelItemsGuids()
        {
            List<Guid> _guids = new List<Guid>();
            foreach (ModelItem item in Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.SelectedItems)
            {
                if (item == null)
                    continue;
                if (item.InstanceGuid.Equals(Guid.Empty) || item.Parent == null || item.Parent.IsInsert)
                    continue;
                _guids.Add(item.InstanceGuid);
            }
            return _guids;
        }

        /// <summary>
        /// Starts from model item GUIDs: they are matched against the object table's model item
        /// column, and the parents of the matched rows become the candidate items.
        /// </summary>
        public static bool SelectItemInWorkbookTreeList(List<Guid> guids, out long itemID)
        {
            List<long> items = GetAllItemIDsByModelItemIDs(guids);
            return SelectItem(items, out itemID);
        }

        /// <summary>
        /// Works like the GUID overload but starts from takeoff object row ids, which are matched
        /// against the object table's row id column.
        /// </summary>
        public static bool SelectItemInWorkbookTreeList(List<long> objects_id, out long itemID)
        {
            List<long> items = GetAllItemIDsByObjectIDs(objects_id);
            return SelectItem(items, out itemID);
        }

        /// <summary>
        /// Fills the shared item dialog with one entry per candidate item, labelled with the item's
        /// name, then decides by count. Zero entries clear every takeoff selection list and return
        /// false. One entry replaces the item, group, step and step resource selections with that
        /// item and returns true. Two or more show the modal dialog, whose result is returned, and
        /// itemID is set only when the dialog also has a selected entity.
        /// </summary>
        private static bool SelectItem(List<long> items, out long itemID)
        {
            // Cleared first because the view model is static and still holds the entries from the
            // previous run.
            ItemSelectionDialogVM.AvailableEntities.Clear();
            itemID = -1;
            foreach (long item_id in items)
            {
                string item_str = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, item_id, DocTakeoff.Items.Name.Name);
                ItemSelectionDialogVM.AvailableEntities.Add(new AvailableEntityInfo(item_id, item_str));
            }
            TakeoffSelection _selection = DocumentTakeoff.TakeoffInstance(Autodesk.Pelvotor.Api.Application.MainDocument).CurrentSelection;

            // With nothing to pick, the whole takeoff selection is emptied, so no earlier row
            // stays selected.
            if (ItemSelectionDialogVM.AvailableEntities.Count <= 0)
            {
                _selection.BeginEdit();
                _selection.Items.Clear();
                _selection.ItemGroups.Clear();
                _selection.StepResources.Clear();
                _selection.Steps.Clear();
                _selection.Objects.Clear();
                _selection.ObjectResources.Clear();
                _selection.ObjectSteps.Clear();
                _selection.EndEdit();
                return false;
            }

            bool dialog_result = true;
            if (ItemSelectionDialogVM.AvailableEntities.Count == 1)
            {
                // only one item and then just select it
                _selection.BeginEdit();
                _selection.Items.Clear();
                _selection.ItemGroups.Clear();
                _selection.StepResources.Clear();
                _selection.Steps.Clear();
                // The single entry's id becomes both the returned id and the only item in the
                // selection.
                itemID = ItemSelectionDialogVM.AvailableEntities[0].EntityId;
                _selection.Items.Add(itemID);
                _selection.EndEdit();
            }
            else
            {
                // Display the modal window and give the user a chance to pick the item to use
                string title = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Workbook_ItemView_Selection_Title");
                string help_id = "dlg_Takeoff_WorkbookItemSelectionDialog";
                bool? dlg_result = ShowDialog(ItemSelectionDialogVM, title, help_id, false);
                // A null dialog result leaves dialog_result at true. With a selected entity of id
                // 12 this still yields true and itemID 12; with no selected entity it yields true
                // and itemID -1, which the object pane step then ignores.
                if (dlg_result != null)
                    dialog_result = (bool)dlg_result;
                if (dialog_result && ItemSelectionDialogVM.SelectedAvailableEntity != null)
                    itemID = ItemSelectionDialogVM.SelectedAvailableEntity.EntityId;
            }
            return dialog_result;
        }

        /// <summary>
        /// Converts the GUIDs to object row ids and hands off to the row id overload. A
        /// non-positive itemID, as left by an empty or cancelled pick, makes this a no-op.
        /// </summary>
        public static void SelectObjectsInWorkbookObjectPane(List<Guid> guids, long itemID)
        {
            if (itemID <= 0) return;
            List<long> objects_id = GetObjectsIdByGUIDs(guids);
            SelectObjectsInWorkbookObjectPane(objects_id, itemID);
        }

        /// <summary>
        /// Replaces the object selection with those given objects whose Parent column equals
        /// itemID; objects that belong to other items are left out.
        /// </summary>
        public static void SelectObjectsInWorkbookObjectPane(List<long> objects_id, long itemID)
        {
            if (itemID <= 0) return;
            TakeoffSelection _selection = DocumentTakeoff.TakeoffInstance(Autodesk.Pelvotor.Api.Application.MainDocument).CurrentSelection;
            // The clear is committed in its own edit batch before the additions are made in a
            // second batch.
            _selection.BeginEdit();
            _selection.Objects.Clear();
            _selection.EndEdit();
            _selection.BeginEdit();
            foreach (long obj_id in objects_id)
            {
                // The parent column comes back as text and is parsed; an unparsable value becomes
                // 0 and so never equals a positive itemID.
                string parent_id = DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, obj_id, DocTakeoff.Objects.Parent.Name);
                long parentID = ParseID(parent_id);
                if (itemID == parentID)
                    _selection.Objects.Add(obj_id);
            }
            _selection.EndEdit();
        }

        /// <summary>
        /// Resource view version of the item lookup: candidate items are found from the GUIDs the
        /// same way, then expanded into their step resources.
        /// </summary>
        public static bool SelectStepResourceInWorkbookTreeList(List<Guid> guids, out long stepResourceID)
        {
            List<long> items = GetAllItemIDsByModelItemIDs(guids);
            return SelectStepResource(items, out stepResourceID);
        }

        public static bool SelectStepResourceInWorkbookTreeList(List<long> objects_id, out long stepResourceID)
        {
            List<long> items = GetAllItemIDsByObjectIDs(objects_id);
            return SelectStepResource(items, out stepResourceID);
        }

        /// <summary>
        /// Builds one dialog entry per step resource under the candidate items, with a label that
        /// depends on the project configuration file type, then follows the same zero, one or many
        /// rule as SelectItem. The zero case also clears the resource and resource group
        /// selections. The one case replaces those together with the item, group, step and step
        /// resource selections before adding the single step resource.
        /// </summary>
        private static bool SelectStepResource(List<long> items, out long stepResourceID)
        {
            stepResourceID = -1;
            ResourceSelectionDialogVM.AvailableEntities.Clear();

            foreach (long item_id in items)
            {
                string item_str = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEMS, item_id, DocTakeoff.Items.Name.Name);
                List<long> step_resource_ids = GetStepResourceIDsByItemID(item_id);
                foreach (long step_resource_id in step_resource_ids)
                {
                    string resource_id_str = DatabaseUtilities.SelectEntity(LcTkTableEnum.StepResource, step_resource_id, DocTakeoff.StepResources.ResourceId.Name);
                    // Step resources without a positive resource id get no label and are left out
                    // of the dialog.
                    long resource_id = ParseID(resource_id_str);
                    string available_entity_str = null;
                    if (resource_id > 0)
                    {
                        string resource_str = DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCES, resource_id, DocTakeoff.Resources.Name.Name);
                        // FBX labels read "resource - item", for example "Concrete - Wall". XLSX
                        // labels add the localized step label and step name in brackets. Any other
                        // file type produces no label, so the entry is skipped.
                        if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.FBX)
                        {
                            available_entity_str = string.Format("{0} - {1}", resource_str, item_str);
                        }
                        else if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.XLSX)
                        {
                            string step_id_str = DatabaseUtilities.SelectEntity(LcTkTableEnum.StepResource, step_resource_id, DocTakeoff.StepResources.StepId.Name);
                            long step_id = ParseID(step_id_str);
                            // In the XLSX case a step resource without a valid step id is skipped,
                            // since its label cannot name the step.
                            if (step_id <= 0)
                                continue;
                            string step_str = DatabaseUtilities.SelectEntity(LcTkTableEnum.LcTkTableStep, step_id, DocTakeoff.Steps.Name.Name);
                            available_entity_str = string.Format("{0} - {1} ({2}: {3})", resource_str, item_str, Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Workbook_ResouceView_StepLabel"), step_str);
                        }
                        if (available_entity_str != null)
                        {
                            ResourceSelectionDialogVM.AvailableEntities.Add(new AvailableEntityInfo(step_resource_id, available_entity_str));
                        }
                    }
                }
            }
            TakeoffSelection _selection = DocumentTakeoff.TakeoffInstance(Autodesk.Pelvotor.Api.Application.MainDocument).CurrentSelection;

            if (ResourceSelectionDialogVM.AvailableEntities.Count <= 0)
            {
                _selection.BeginEdit();
                _selection.Resources.Clear();
                _selection.ResourceGroups.Clear();
                _selection.Items.Clear();
                _selection.ItemGroups.Clear();
                _selection.StepResources.Clear();
                _selection.Steps.Clear();
                _selection.Objects.Clear();
                _selection.ObjectResources.Clear();
                _selection.ObjectSteps.Clear();
                _selection.EndEdit();
                return false;
            }

            bool dialog_result = true;
            if (ResourceSelectionDialogVM.AvailableEntities.Count == 1)
            {
                // only one item and then just select it
                _selection.BeginEdit();
                _selection.Resources.Clear();
                _selection.ResourceGroups.Clear();
                _selection.Items.Clear();
                _selection.ItemGroups.Clear();
                _selection.StepResources.Clear();
                _selection.Steps.Clear();
                stepResourceID = ResourceSelectionDialogVM.AvailableEntities[0].EntityId;
                _selection.StepResources.Add(stepResourceID);
                _selection.EndEdit();
            }
            else
            {
                // Display the modal window and give the user a chance to pick the step resource to use
                string title = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Workbook_ResourceView_Selection_Title");
                string help_id = "dlg_Takeoff_WorkbookResourceSelectionDialog";
                bool? dlg_result = ShowDialog(ResourceSelectionDialogVM, title, help_id, false);
                if (dlg_result != null)
                    dialog_result = (bool)dlg_result;
                // As in SelectItem, a null dialog result counts as accepted, but stepResourceID
                // stays -1 without a selected entity, and the object resource step then does
                // nothing.
                if (dialog_result && ResourceSelectionDialogVM.SelectedAvailableEntity != null)
                    stepResourceID = ResourceSelectionDialogVM.SelectedAvailableEntity.EntityId;
            }

            return dialog_result;
        }

        /// <summary>
        /// Converts the GUIDs to object row ids first; a non-positive stepResourceID makes this a
        /// no-op.
        /// </summary>
        public static void SelectObjectResourcesInWorkbookObjectPane(List<Guid> guids, long stepResourceID)
        {
            if (stepResourceID <= 0) return;
            List<long> objects_id = GetObjectsIdByGUIDs(guids);
            SelectObjectResourcesInWorkbookObjectPane(objects_id, stepResourceID);
        }

        /// <summary>
        /// Replaces the object resource selection with the object resource that links each given
        /// object to stepResourceID. Objects for which the lookup gives 0 or less are skipped.
        /// </summary>
        public static void SelectObjectResourcesInWorkbookObjectPane(List<long> objects_id, long stepResourceID)
        {
            if (stepResourceID <= 0) return;

            TakeoffSelection _selection = DocumentTakeoff.TakeoffInstance(Autodesk.Pelvotor.Api.Application.MainDocument).CurrentSelection;
            _selection.BeginEdit();
            _selection.ObjectResources.Clear();
            _selection.EndEdit();
            _selection.BeginEdit();
            foreach (long obj_id in objects_id)
            {
                long objectResouceID = TakeoffUtilities.GetObjectResourceID(stepResourceID, obj_id);
                if (objectResouceID > 0)
                    _selection.ObjectResources.Add(objectResouceID);
            }
            _selection.EndEdit();
        }

        /// <summary>
        /// Maps each GUID to every object row whose model item column holds it, since one model
        /// item can have several object rows. Only ids that parse to a positive number are kept,
        /// and duplicates across GUIDs are not removed.
        /// </summary>
        private static List<long> GetObjectsIdByGUIDs(List<Guid> guids)
        {
            List<long> objects_id = new List<long>();
            foreach (Guid guid in guids)
            {
                List<string> object_str_collection = DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, DocTakeoff.Objects.RowId.Name, DocTakeoff.Objects.ModelItemId.Name, guid);
                if (object_str_collection != null && object_str_collection.Count > 0)
                {
                    foreach (string item_str in object_str_collection)
                    {
                        long item_id = ParseID(item_str);
                        if (item_id > 0)
                            objects_id.Add(item_id);
                    }
                }
            }
            return objects_id;
        }

        /// <summary>
        /// Reads the Parent column of every object row that matches each GUID, then parses and
        /// deduplicates the collected values.
        /// </summary>
        private static List<long> GetAllItemIDsByModelItemIDs(List<Guid> guids)
        {
            List<string> items_str = new List<string>();
            foreach (Guid guid in guids)
            {
                items_str.AddRange(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, DocTakeoff.Objects.Parent.Name, DocTakeoff.Objects.ModelItemId.Name, guid));
            }
            // need to resolve duplicate item and then return
            return FilterDuplicateItems(items_str);
        }

        private static List<long> GetAllItemIDsByObjectIDs(List<long> objects_id)
        {
            List<string> items_str = new List<string>();
            foreach (long object_id in objects_id)
            {
                items_str.AddRange(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, DocTakeoff.Objects.Parent.Name, DocTakeoff.Objects.RowId.Name, object_id));
            }
            // need to resolve duplicate items and then return
            return FilterDuplicateItems(items_str);
        }

        /// <summary>
        /// Parses the parent id strings and keeps each positive id once, in first-seen order: ["7",
        /// "3", "7", "x", "0"] gives [7, 3]. A null or empty input gives an empty list.
        /// </summary>
        private static List<long> FilterDuplicateItems(List<string> items_str)
        {
            List<long> items = new List<long>();
            if (items_str == null || items_str.Count <= 0)
                return items;
            foreach (string item_str in items_str)
            {
                long item_id = -1;
                if (long.TryParse(item_str, out item_id) && item_id > 0)
                {
                    if (!items.Contains(item_id))
                        items.Add(item_id);
                }
            }
            return items;
        }

        /// <summary>
        /// Walks from the item to its steps through the step table's item column, then from each
        /// step to its step resources through the step resource table's step column. Each step
        /// resource id is kept once; a null step list gives an empty result, and null sub-lists are
        /// skipped.
        /// </summary>
        private static List<long> GetStepResourceIDsByItemID(long itemID)
        {
            List<long> step_resource_ids = new List<long>();
            List<long> step_ids = TakeoffUtilities.GetAllSubEntitiesIDbyParentID(LcTkTableEnum.LcTkTableStep, itemID, DocTakeoff.Steps.RowId.Name, DocTakeoff.Steps.ItemId.Name);
            if (step_ids == null)
                return step_resource_ids;
            foreach (long step_id in step_ids)
            {
                List<long> sub_step_resource_ids = TakeoffUtilities.GetAllSubEntitiesIDbyParentID(LcTkTableEnum.StepResource, step_id, DocTakeoff.StepResources.RowId.Name, DocTakeoff.StepResources.StepId.Name);
                if (sub_step_resource_ids != null)
                {
                    foreach (long step_resource_id in sub_step_resource_ids)
                    {
                        if (!step_resource_ids.Contains(step_resource_id))
                            step_resource_ids.Add(step_resource_id);
                    }
                }
            }
            return step_resource_ids;
        }

        /// <summary>
        /// Parses a database id string. long.TryParse writes 0 on failure, so null or non-numeric
        /// text returns 0 rather than -1, and callers reject it with their positive-id checks.
        /// </summary>
        private static long ParseID(string id_str)
        {
            long id = -1;
            long.TryParse(id_str, out id);
            return id;
        }

        /// <summary>
        /// Created on first access and reused afterwards, so its AvailableEntities and
        /// SelectedAvailableEntity carry over between runs until they are cleared.
        /// </summary>
        public static WorkbookSelectionDialogBaseVM ItemSelectionDialogVM
        {
            get
            {
                if (m_item_selection_dialog == null)
                    m_item_selection_dialog = new WorkbookItemSelectionDialogVM();
                return m_item_selection_dialog;
            }
        }

        /// <summary>
        /// Created lazily in the same way as the item dialog, for the resource view.
        /// </summary>
        public static WorkbookSelectionDialogBaseVM ResourceSelectionDialogVM
        {
            get
            {
                if (m_resource_selection_dialog == null)
                    m_resource_selection_dialog = new WorkbookResourceSelectionDialogVM();
                return m_resource_selection_dialog;
            }
        }

        /// <summary>
        /// Hosts the view model in a WinForms modal dialog and sets its title and help id. It lets
        /// the view model prepare through OnDialogShowing, then blocks until the dialog closes and
        /// returns its nullable result.
        /// </summary>
        public static bool? ShowDialog(WorkbookSelectionDialogBaseVM vm, string title, string helpID, Boolean size_to_content)
        {
            ModalDialogBase dlg = ModalDialogHost.MakeModalDialogForWinForms(vm, size_to_content, true);
            dlg.Content = vm;
            dlg.Title = title;
            Help.SetID(dlg, helpID);
            vm.OnDialogShowing(null);
            return dlg.ShowDialog();
        }

        /// <summary>
        /// Looked up from the main document on every access rather than cached.
        /// </summary>
        private static DocumentTakeoff DocTakeoff { get { return Api.Takeoff.DocumentExtensions.GetTakeoff(Autodesk.Pelvotor.Api.Application.MainDocument); } }
    }
}
