using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
    /// <summary>
    /// A wrapper class for taking off model items to build a new or update an existing quantification project.
    /// </summary>
    public class ModelTakeoff : BaseTakeoff
    {
        public ModelTakeoff() : this(null, true)
        {
        }

        /// <summary>
        /// Parameter names used both in the prepared UPDATE text and when binding values in
        /// UpdateWbs; they must stay identical.
        /// </summary>
        private const string m_wbs_para = "@WBS";
        private const string m_rowId_para = "@ROWID";
        private bool m_show_cannot_takenoff_msg = true;

        /// <summary>
        /// Regex pattern for renaming, where the instance number is removed from the display name.
        /// </summary>
        private const string m_display_name_pattern = @"\s*\([\s\d]*\)\s*$";

        /// <summary>
        /// To record all created bill item ID plus all its exist TakeoffObject's BSvalue.
        /// The dictionary key is the BillItem id, the hashset value contains all BSValues for the BillItem .
        /// This dictionary is used to avoid the potential uniqueness error of BSValue in case of the potential error of the auto database cleaning.
        /// </summary>
        Dictionary<long, HashSet<long>> m_objects_bs_list = new Dictionary<long, HashSet<long>>();

        /// <summary>
        /// Whether to ignore takenoff objects in current target which are already there.
        /// </summary>
        private bool? m_ignore_existing_objects = null;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="ignoreExistingObjects">Ignore takenoff objects in current target which are already there.</param>
        /// <param name="showCannotTakenoffMsg">Show the quantification failure message box.</param>
        public ModelTakeoff(bool? ignoreExistingObjects, bool showCannotTakenoffMsg)
        {
            m_ignore_existing_objects = ignoreExistingObjects;
            m_show_cannot_takenoff_msg = showCannotTakenoffMsg;
        }

        /// <summary>
        /// Takeoff result.
        /// </summary>
        public ModelTakeoffResult Result { get; set; }

        /// <summary>
        /// To check if the model takeoff command can be executed before showing the menu item.
        /// </summary>
        /// <param name="opType">The model takeoff operation type.</param>
        /// <returns>True is the command can be executed; otherwise false.</returns>
        public static bool CanExecuteModelTakeoffCmd(ModelTakeoffOperationType opType)
        {
            string takeoffName = string.Empty;

            return CanExecuteModelTakeoffCmd(opType, out takeoffName);
        }

        /// <summary>
        /// To check if the model takeoff command can be executed before showing the menu item.
        /// </summary>
        /// <param name="opType">The model takeoff operation type.</param>
        /// <param name="takeoffName">Output the takeoff name.</param>
        /// <returns>True is the command can be executed; otherwise false.</returns>
        public static bool CanExecuteModelTakeoffCmd(ModelTakeoffOperationType opType, out string takeoffName)
        {
            takeoffName = string.Empty;

            if (!CanExecuteModelTakeoffCmd())
            {
                return false;
            }

            if (opType == ModelTakeoffOperationType.TakeoffToRoot)
            {
                return true;
            }

            long? takeoffId = null;
            bool isGroup = true;

            if (!GetSingleSelectedItemOrGroup(out takeoffId, out takeoffName, out isGroup))
            {
                return false;
            }

            if (string.IsNullOrEmpty(takeoffName))
            {
                if (isGroup)
                {
                    takeoffName = Application.Resources.TryGetString("TakeoffCommand_TakeoffTo_Default_Group_DisplayName");
                }
                else
                {
                    takeoffName = Application.Resources.TryGetString("TakeoffCommand_TakeoffTo_Default_Item_DisplayName");
                }
            }

            return true;
        }

        /// <summary>
        /// To check if the drag drop takeoff command can be executed before showing the menu item.
        /// </summary>
        /// <param name="isGroup">True if the takeoff target is group; otherwise item.</param>
        /// <returns>True is the command can be executed; otherwise false.</returns>
        public static bool CanExecuteDragDropTakeoff(bool isGroup)
        {
            if (!CanExecuteModelTakeoffCmd())
            {
                return false;
            }

            bool onlyCollectionSelected = false;

            if (!HasTakeoffableModelItemSelected(out onlyCollectionSelected))
            {
                return false;
            }

            // Only open to group under group.
            if (onlyCollectionSelected && !isGroup)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Launch the model takeoff command.
        /// </summary>
        /// <param name="opType">The model takeoff operation type.</param>
        /// <returns>True if success; otherwise fail.</returns>
        public bool ExecuteModelTakeoffCmd(ModelTakeoffOperationType opType)
        {
            ModelTakeoffSources sources = GetTakeoffSources(opType);

            return ExecuteModelTakeoffCmd(sources);
        }

        /// <summary>
        /// Used by drag drop.
        /// </summary>
        public bool ExecuteModelTakeoffCmd(ModelTakeoffOperationType opType, long? takeoff_id, bool is_group, string caption)
        {
            ModelItemCollection collection = FilterModelItemSelection(is_group);
            if (collection.Count == 0)
            {
                return true;
            }

            ModelTakeoffSources sources = new ModelTakeoffSources(collection,
                opType, is_group, takeoff_id, string.Empty, caption);

            return ExecuteModelTakeoffCmd(sources);
        }

        /// <summary>
        /// Launch the model takeoff command.
        /// </summary>
        /// <param name="sources">Takeoff source model items and target group in model takeoff.</param>
        /// <returns>True if success; otherwise fail.</returns>
        public bool ExecuteModelTakeoffCmd(ModelTakeoffSources sources)
        {
            ModelTakeoffResult res = new ModelTakeoffResult();
            Result = res;
            ModelTakeoffContext context = new ModelTakeoffContext(sources);
            // Clearing first means the object selection never mixes old rows with the rows this
            // run creates.
            ClearObjectSelection();

            // Get the current parent item id which may be created according to takeoff source model items
            string progressTitle = Application.Resources.TryGetString("TakeoffPlugin_Takeoff_Progress_Bar_Title");
            using (ProgressHelper.BeginProgress(progressTitle, sources.Caption, true))
            {
                DatabaseExecuteResult execRes =
                DatabaseUtilities.DBExecute((connection) =>
                {
                    // A second, non-cancelable progress is opened inside the database callback;
                    // the outer one stays open until selection is updated.
                    using (ProgressDisposable progressDisposable = ProgressHelper.BeginProgress(progressTitle, sources.Caption, false))
                    {
                        // Ideally, we should use this fresh DbCommand in each update in the takeoff process
                        // More efficiently, only one common-used update DbCommand is created here
                        //1 for all of the generated taken off model items          
                        using (PelvotorCommand updateCmd = DocTakeoff.Database.Value.CreateCommand())
                        {
                            // The WBS column is written through a separate UPDATE after each
                            // insert, keyed by the new row id.
                            updateCmd.CommandText = String.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                                DocTakeoff.Objects.DbTableName,
                                DocTakeoff.Objects.WBS.Name, m_wbs_para,
                                DocTakeoff.Objects.RowId.Name, m_rowId_para);
                            updateCmd.Prepare();

                            context.Connection = connection;
                            context.UpdateWBSCmd = updateCmd;
                            // BS values are cached per parent for one run only; stale sets from an
                            // earlier run could hand out values that no longer match the database.
                            m_objects_bs_list.Clear();
                            TakeoffModelItems(sources.SelectionSet, context, progressDisposable.Progress);
                        }
                    }

                    // If got the result of taking off no model items or get notification from successfully happened canceling logic in takeoff method
                    // there is no point to keep appending new data inside the transaction
                    EndTransactionType commit = EndTransactionType.Commit;
                    // Nothing taken off or a cancel rolls back everything written in this
                    // transaction, including groups and items created before the cancel.
                    if (res.IsCanceled == true || res.IsTakenoff == false)
                    {
                        commit = EndTransactionType.Rollback;
                    }

                    bool hidden = ExternalDependence.WorkbookWindowVM.IsTakeoffHidden;
                    // Items are hidden here, inside the database callback, even when the
                    // transaction is about to roll back.
                    if (hidden)//hide the original model items
                    {
                        TakeoffUtilities.SetModelItemsHidden(context.ModelItems, true);
                    }

                    return commit;

                }, progressTitle);

                if (execRes.Type == EndTransactionType.Commit && execRes.Succeed)
                {
                    UpdateSelection(sources, res);
                }
            }

            if (m_show_cannot_takenoff_msg)
            {
                ShowWarningMessage(res);
            }

            return true;
        }

        /// <summary>
        /// To check if the model takeoff command can be executed before showing the menu item.
        /// </summary>
        /// <returns>True is the command can be executed; otherwise false.</returns>
        private static bool CanExecuteModelTakeoffCmd()
        {
            if (!CanExecuteQuantificationCmd())
            {
                return false;
            }

            if (!ExternalDependence.WorkbookPaneVisible ||
                !ExternalDependence.WorkbookWindowVM.IsItemView)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Can execute the quantification commands.
        /// </summary>
        /// <returns></returns>
        public static bool CanExecuteQuantificationCmd()
        {
            if (DocTakeoff == null)
            {
                return false;
            }
            if (!DocTakeoff.GetHasSetUp())
            {
                return false;
            }

            if (Application.MainDocument.CurrentSelection == null ||
                Application.MainDocument.CurrentSelection.SelectedItems == null ||
                Application.MainDocument.CurrentSelection.SelectedItems.Count <= 0)
            {
                return false;
            }

            if (ExternalDependence.WorkbookPaneIsNull ||
                ExternalDependence.WorkbookWindowVM.IsNull)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get takeoff id if single filtered items is selected (if factory in item view is on, it will query the database;
        /// otherwise it will query from Takeoff UI).
        /// </summary>
        /// <param name="takeoffID">Output takeoff id, null if no selection or multiple selection.</param>
        /// <param name="takeoffName">Output takeoff name, empty if no selection.</param>
        /// <param name="isGroup">Output whether the takeoff id targets a group item.</param>
        /// <returns>True if single filtered items is selected; otherwise false.</returns>
        public static bool GetSingleSelectedItemOrGroup(out long? takeoffID, out string takeoffName, out bool isGroup)
        {
            takeoffID = null;
            takeoffName = string.Empty;
            isGroup = true;

            List<long> itemIDList = null;

            // If the item view tree is used, get the tree selection.
            if (HaveSingleActualIteminItemViewTree(out itemIDList))
            {
                takeoffID = itemIDList[0];
                takeoffName = DatabaseUtilities.SelectEntity(DocTakeoff.Items.DbTableName,
                    takeoffID.Value, LcTkUtility.ConfigTableNameColumnName);
                isGroup = false;
                return true;
            }
            else
            {
                LcTkTableEnum tableType = LcTkTableEnum.INVALID;
                long selectedRowID = -1;
                bool selectedInItemViewTree = IsSingleSelectedinItemViewTree(out selectedRowID, out tableType);

                if (selectedInItemViewTree && tableType == LcTkTableEnum.eITEM_GROUPS)
                {
                    takeoffID = selectedRowID;
                    takeoffName = DatabaseUtilities.SelectEntity(DocTakeoff.ItemGroups.DbTableName,
                        takeoffID.Value, LcTkUtility.ConfigTableNameColumnName);
                    isGroup = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check if any Takeoffable Model Items are selected. 
        /// </summary>
        /// <param name="onlySelectedCollections">Out flag indicates whether only selected collection model items were included, ignoring non-takeoff objects.</param>
        /// <returns>True if selected some takeoffable collection; otherwise false.</returns>
        private static bool HasTakeoffableModelItemSelected(out bool onlySelectedCollections)
        {
            onlySelectedCollections = true;
            bool hasTakeoffableCollection = false;

            // Search all items in the selection set
            foreach (ModelItem item in Application.MainDocument.CurrentSelection.SelectedItems)
            {
                // Need to define whether selected models are able to take off.
                ModelItemType itemType = GetModelItemType(item);

                if (itemType == ModelItemType.ParentOfTakeoffableModelItem ||
                    itemType == ModelItemType.TakeoffableModelItem)
                {
                    // Need to take off, onlySelectedCollections should be set to false.
                    onlySelectedCollections = false;
                }

                // Unknown and non-takeoffable items neither mark a takeoffable selection nor clear
                // the collections-only flag.
                if (itemType == ModelItemType.Unknown ||
                    itemType == ModelItemType.NonTakeoffableModelItem)
                {
                    continue;
                }

                hasTakeoffableCollection = true;

                // Should consider more exceptions.
                if (hasTakeoffableCollection && !onlySelectedCollections)
                {
                    break;
                }
            }

            return hasTakeoffableCollection;
        }

        /// <summary>
        /// Definition of Collection model item.
        /// A Collection model item is a model item with no instance Guid.i.e.the element properties dont contain an explicit Guid. For instance, layers are collection model item type.
        /// Definition of Terminal Collection model item.
        /// A Terminal Collection model item is a Collection model item whose children are all non-Collection model items, which may be Composite and Insert model items.
        /// </summary>
        /// <param name="modelItem">The selected model item.</param>
        /// <returns>The model item type.</returns>
        private static ModelItemType GetModelItemType(ModelItem modelItem)
        {
            // A group is classified by its first child that decides it: a takeoffable child makes
            // it a parent of objects, any nested collection makes it a collection; children of
            // other types are skipped, and no deciding child yields a collection.
            if (modelItem.IsTakeoffableGroup())
            {
                foreach (ModelItem child in modelItem.Children)
                {
                    ModelItemType childType = GetModelItemType(child);

                    // If has any child is takeoffable, consider as takeoffable.
                    if (childType == ModelItemType.TakeoffableModelItem)
                    {
                        return ModelItemType.ParentOfTakeoffableModelItem;
                    }

                    // If any child is collection model item, consider as collection model item.
                    if (childType == ModelItemType.ParentOfTakeoffableModelItem ||
                        childType == ModelItemType.CollectionModelItem ||
                        childType == ModelItemType.TerminalCollectionModelItem)
                    {
                        return ModelItemType.CollectionModelItem;
                    }
                }

                return ModelItemType.CollectionModelItem;
            }

            // Only the child under a terminal collection model item takeoff, the children under the insert model item will not take off.
            if (modelItem.Parent != null && modelItem.Parent.IsInsert)
            {
                return ModelItemType.NonTakeoffableModelItem;
            }

            // When the instance GUID is empty, it can be considered as a CollectionModelItem.
            if (modelItem.InstanceGuid.Equals(Guid.Empty))
            {
                // If it has no children, it is normal geometry items.
                ModelItemCollection children = new ModelItemCollection();
                children.AddRange(modelItem.Children);
                if (children.Count == 0)
                {
                    return ModelItemType.NonTakeoffableModelItem;
                }

                return ModelItemType.TerminalCollectionModelItem;
            }

            // Anything with a GUID that is not a group or inside an insert is a takeoffable
            // object.
            return ModelItemType.TakeoffableModelItem;
        }

        /// <summary>
        /// Clear the object selection.
        /// </summary>
        private void ClearObjectSelection()
        {
            TakeoffSelection sel = ExternalDependence.CurrentTakeoffSelection;
            if (sel == null)
            {
                return;
            }

            sel.BeginEdit();
            sel.Objects.Clear();
            sel.ObjectSteps.Clear();
            sel.ObjectResources.Clear();
            sel.EndEdit();
        }

        /// <summary>
        /// Get takeoff sources for model takeoff operation.
        /// </summary>
        /// <param name="opType">The model takeoff type.</param>
        /// <returns>Takeoff source information for model takeoff operation.</returns>
        private ModelTakeoffSources GetTakeoffSources(ModelTakeoffOperationType opType)
        {
            string takeoffName = string.Empty;

            long? takeoffId = null;
            bool isGroup = true;

            if (opType == ModelTakeoffOperationType.TakeoffToSelection)
            {
                GetSingleSelectedItemOrGroup(out takeoffId, out takeoffName, out isGroup);
            }

            string caption = string.Empty;
            if (isGroup)
            {
                caption = Application.Resources.TryGetString("TakeoffPlugin_Takeoff_to_Selected_Group_ToolTip");
            }
            else
            {
                caption = Application.Resources.TryGetString("TakeoffPlugin_Takeoff_to_Selected_Item_ToolTip");
            }

            if (opType == ModelTakeoffOperationType.TakeoffToRoot)
            {
                caption = Application.Resources.TryGetString("TakeoffPlugin_Takeoff_to_Root_ToolTip");
            }

            ModelItemCollection collection = FilterModelItemSelection(isGroup);
            return new ModelTakeoffSources(collection,
                opType, isGroup, takeoffId, takeoffName, caption);
        }

        /// <summary>
        /// Filter the model items for model takeoff.
        /// </summary>
        /// <param name="targetIsGroup">True if the target is a group; otherwise false.</param>
        /// <returns>A model items collection.</returns>
        private ModelItemCollection FilterModelItemSelection(bool targetIsGroup)
        {
            ModelItemCollection res = new ModelItemCollection();
            ModelItemCollection sels = Application.MainDocument.CurrentSelection.SelectedItems;
            foreach (ModelItem item in sels)
            {
                bool parentIsIn = false;
                // A selected item whose ancestor is also selected is dropped, since taking off the
                // ancestor already covers it and would otherwise create duplicates.
                foreach (ModelItem ancestor in item.Ancestors)
                {
                    // NOTE: sels.Contains() will consider identity which takes account to selection path.
                    if (sels.IsContained(ancestor))
                    {
                        parentIsIn = true;
                        break;
                    }
                }

                if (!parentIsIn)
                {
                    res.Add(item);
                }
            }

            return res;
        }

        /// <summary>
        /// Execute model takeoff.
        /// </summary>
        /// <param name="modelItems">The model items to takeoff.</param>
        /// <param name="context">Takeoff context information.</param>
        /// <param name="progress">The progress monitor used to track model takeoff process.</param>
        /// <returns>true if complete takeoff process; otherwise false.</returns>
        private bool TakeoffModelItems(ModelItemCollection modelItems, ModelTakeoffContext context, Progress progress)
        {
            int total_count = modelItems.Count;
            int currentIndex = 0;
            foreach (ModelItem modelItem in modelItems)
            {
                // Each item gets its own copy of the context so the parent id and group flag set
                // while descending into one item do not leak into its siblings.
                ModelTakeoffContext currentContext = new ModelTakeoffContext(context);

                currentIndex++;
                double percentage = 0;
                if (currentIndex == total_count)
                {
                    percentage = 1;
                }
                else
                {
                    // Each model item gets 1/(remaining count) of what is left of the progress
                    // range, so the slices grow as the loop advances; e.g. with 4 items the first
                    // three take 1/3, 1/2 and 1/1 of the remainder and the last gets 1.
                    percentage = 1.0 / (total_count - currentIndex);
                }

                using (SubProgressDisposable subProgressDisposable = ProgressHelper.BeginSubProgress(
                   progress, percentage))
                {
                    ModelItemType type = GetModelItemType(modelItem);
                    // A parent of objects becomes a takeoff item; if it ends with no objects it is
                    // deleted again in TakeoffItem.
                    if (type == ModelItemType.ParentOfTakeoffableModelItem) //Created TakeoffItem will be deleted if it has no child item/group.
                    {
                        TakeoffItem(modelItem, currentContext, subProgressDisposable.SubProgress);
                    }
                    else if (type == ModelItemType.CollectionModelItem)
                    {
                        // Collections become item groups only below a group; under an item they
                        // count as not taken off.
                        if (currentContext.CurrentParentIsGroup)  //only create collection item/group under a collection item/group.
                        {
                            TakeoffItemGroup(modelItem, currentContext, subProgressDisposable.SubProgress);
                        }
                        else
                        {
                            Result.IncrementNotTakeoffCount();
                        }
                    }
                    else if (type == ModelItemType.TakeoffableModelItem)
                    {
                        TakeoffObject(modelItem, currentContext, subProgressDisposable.SubProgress);
                    }
                    else if (type == ModelItemType.NonTakeoffableModelItem)
                    {
                        Result.IncrementNotTakeoffCount();
                    }
                    else if (type == ModelItemType.TerminalCollectionModelItem)
                    {
                        if (currentContext.CurrentParentIsGroup)  //only create collection item/group under a collection item/group.
                        {
                            CreateItemGroup(modelItem, currentContext);
                        }
                        else
                        {
                            Result.IncrementNotTakeoffCount();
                        }
                    }

                    // A cancel raised deeper in the recursion is passed straight up without
                    // updating progress.
                    if (Result.IsCanceled)
                    {
                        return false;
                    }

                    subProgressDisposable.SubProgress.Update(1.0);
                    if (subProgressDisposable.SubProgress.IsCanceled)
                    {
                        Result.IsCanceled = true;
                        return false;
                    }
                }

                // If user input is required, update the context for current loop and valid remaining loops.
                // IgnoreExistingObjects will be updated with current result, and result will be used for next loop.
                context.IgnoreExistingObjects = currentContext.IgnoreExistingObjects;
            }

            return true;
        }

        /// <summary>
        /// Handle take model items of ITEMGROUP type.
        /// </summary>
        /// <param name="modelItem">The model item to takeoff.</param>
        /// <param name="context">Takeoff context information.</param>
        /// <param name="progress">The progress monitor used to track model takeoff process.</param>
        /// <returns>true if the current model item is taken off; otherwise false.</returns>
        private bool TakeoffItemGroup(ModelItem modelItem, ModelTakeoffContext context, Progress progress)
        {
            if (!context.CurrentParentIsGroup)
            {
                return false;
            }

            // Whatever id comes back, including a non-positive one, becomes the parent for the
            // children.
            long? groupID = CreateItemGroup(modelItem, context);
            context.CurrentParentId = groupID;
            context.CurrentParentIsGroup = true;
            ModelItemCollection childItems = new ModelItemCollection();
            childItems.CopyFrom(modelItem.Children);
            return TakeoffModelItems(childItems, context, progress);
        }

        /// <summary>
        /// Handle take model items of ITEMGROUP type.
        /// </summary>
        /// <param name="modelItem">The model item to takeoff.</param>
        /// <param name="context">Takeoff context information.</param>
        /// <returns>Created item group id.</returns>
        private long CreateItemGroup(ModelItem modelItem, ModelTakeoffContext context)
        {
            string groupName = GetDisplayName(modelItem);
            long groupID = TakeoffUtilities.CreateTakeoffGroup(context.Connection, string.Empty, groupName, context.CurrentParentId);

            if (groupID > 0)
            {
                Result.NewGroupIDs.Add(groupID);
            }

            return groupID;
        }

        /// <summary>
        /// Handle take model items of ITEM type.
        /// </summary>
        /// <param name="modelItem">The model item to takeoff.</param>
        /// <param name="context">Takeoff context information.</param>
        /// <param name="progress">The progress monitor used to track model takeoff process.</param>
        /// <returns>true if the current model item is taken off(I.e. its children is taken off); otherwise false.</returns>
        private bool TakeoffItem(ModelItem modelItem, ModelTakeoffContext currentContext, Progress progress)
        {
            long? itemID = currentContext.CurrentParentId;
            // Under a group a new item is made for this model item; under an item the existing
            // item is reused as the parent.
            if (currentContext.CurrentParentIsGroup)
            {
                itemID = CreateTakeoffItem(modelItem, currentContext);
            }

            // If not create TakeoffItem, the logic will stop.
            if (!itemID.HasValue || itemID.Value < 0)
            {
                return false;
            }

            currentContext.CurrentParentId = itemID;
            currentContext.CurrentParentIsGroup = false;
            ModelItemCollection childItems = new ModelItemCollection();
            childItems.CopyFrom(modelItem.Children);
            bool handleResult = HandleTakeoffableModelItems(childItems, currentContext, progress);

            // Try delete the created BillItem which has no BillItem/BillItemSub/Objects.
            TryDeleteTakeoffItem(modelItem, currentContext);

            return handleResult;
        }

        /// <summary>
        /// Handle take model items of OBJECTS type.
        /// </summary>
        /// <param name="modelItem">The model item to takeoff.</param>
        /// <param name="context">Takeoff context information.</param>
        /// <param name="progress">The progress monitor used to track model takeoff process.</param>
        /// <returns>true if the current model item is taken off; otherwise false.</returns>
        private bool TakeoffObject(ModelItem modelItem, ModelTakeoffContext context, Progress progress)
        {
            long? itemId = context.CurrentParentId;
            if (context.CurrentParentIsGroup)
            {
                // Under a group the object's parent model item becomes the takeoff item, so
                // sibling objects share one item through the path-keyed cache in
                // CreateTakeoffItem.
                itemId = CreateTakeoffItem(modelItem.Parent, context);
            }

            // If not create TakeoffItem, the logic will stop.
            if (!itemId.HasValue || itemId.Value < 0)
            {
                return false;
            }

            context.CurrentParentId = itemId;
            context.CurrentParentIsGroup = false;
            ModelItemCollection childItems = new ModelItemCollection();
            childItems.Add(modelItem);
            bool handleResult = HandleTakeoffableModelItems(childItems, context, progress);

            // Try delete the created BillItem which has no BillItem/BillItemSub/Objects.
            TryDeleteTakeoffItem(modelItem.Parent, context);

            return handleResult;
        }

        /// <summary>
        /// Create takeoff item.
        /// </summary>
        /// <param name="modelItem">Model item which corresponds to the takeoff item.</param>
        /// <param name="context">Takeoff context information.</param>
        /// <returns>The takeoff item ID.</returns>
        private long CreateTakeoffItem(ModelItem modelItem, ModelTakeoffContext context)
        {
            ModelItemPathId itemPathID = Application.MainDocument.Models.CreatePathId(modelItem);
            ModelItemPathIdWrapper itemPathWrap = new ModelItemPathIdWrapper(itemPathID);
            // Items are keyed by model path so the same model item taken off twice in one run maps
            // to one takeoff item.
            if (Result.NewItemIDs.ContainsKey(itemPathWrap))
            {
                return Result.NewItemIDs[itemPathWrap];
            }

            string itemName = GetDisplayName(modelItem);
            long itemID = TakeoffUtilities.CreateTakeoffItem(context.Connection, string.Empty, itemName, context.CurrentParentId);
            Result.NewItemIDs.Add(itemPathWrap, itemID);
            // Every new item starts at zero children; TryDeleteTakeoffItem deletes those still at
            // zero.
            Result.NewItemsChildCount.Add(itemID, 0);
            return itemID;
        }


        /// <summary>
        /// Get display name from the model item.
        /// </summary>
        /// <param name="modelItem"> The model item.</param>
        /// <returns>The display name from the model item, if no display name just return class display name.</returns>
        private string GetDisplayName(ModelItem modelItem)
        {
            string displayName = modelItem.DisplayName;

            if (string.IsNullOrEmpty(displayName))
            {
                displayName = modelItem.ClassDisplayName;
            }

            if (!string.IsNullOrEmpty(displayName))
            {
                // Some Revit category name has a counter suffix e.g.Pipe Fittings (1),the counter should remove.
                displayName = Regex.Replace(displayName, m_display_name_pattern, string.Empty, RegexOptions.IgnorePatternWhitespace);
            }

            return displayName;
        }

        /// <summary>
        /// Try delete the created BillItem which has no BillItem/BillItemSub/Objects.
        /// </summary>
        /// <param name="modelItem">The takeoff model item.</param>
        /// <param name="context">Takeoff context information.</param>
        private void TryDeleteTakeoffItem(ModelItem modelItem, ModelTakeoffContext context)
        {
            ModelItemPathId itemPathID = Application.MainDocument.Models.CreatePathId(modelItem);
            ModelItemPathIdWrapper itemPathWrap = new ModelItemPathIdWrapper(itemPathID);
            long currentItemID = -1;
            // Tried delete the created BillItem if it has no BillItem/BillItemSub/Objects.
            if (Result.NewItemIDs.TryGetValue(itemPathWrap, out currentItemID))
            {
                long childCount = 0;
                // Only items created in this run are tracked, so pre-existing items are never
                // deleted here.
                if (Result.NewItemsChildCount.TryGetValue(currentItemID, out childCount) && childCount == 0)
                {
                    DatabaseUtilities.DeleteEntity(LcTkTableEnum.eITEMS, currentItemID);
                    Result.NewItemIDs.Remove(itemPathWrap);
                    Result.NewItemsChildCount.Remove(currentItemID);
                }
            }
        }

        /// <summary>
        /// Handle model items of Takeoffable type.
        /// </summary>
        /// <param name="modelItem">The model item to takeoff.</param>
        /// <param name="context">Takeoff context information.</param>
        /// <param name="progress">The progress monitor used to track model takeoff process.</param>
        /// <returns>Ture if the model items have been handled; otherwise false.</returns>
        private bool HandleTakeoffableModelItems(ModelItemCollection modelItems,
            ModelTakeoffContext context, Progress progress)
        {
            //Prepare the BSValue for generation of Objects in the context item which is a parent model item of takeoffable model items.
            if (!m_objects_bs_list.ContainsKey(context.CurrentParentId.Value))
            {
                ObjectTable objectTable = DocTakeoff.Objects;
                HashSet<long> bsValues = CommonUtilities.GetBSValueList(context.CurrentParentId, objectTable.GetTableEnum());
                m_objects_bs_list.Add(context.CurrentParentId.Value, bsValues);
            }

            // Takeoffed model items in the context item.
            ModelItemCollection takeoffedModelItems = new ModelItemCollection();

            double totalCount = modelItems.Count;
            // Starting with "1 2 3 4 5"
            long bsValueStart = 1;
            int currentCount = 0;
            //The model items which need to be hidden according to 'Hide objects after takeoff' option.
            foreach (ModelItem modelItem in modelItems)
            {
                currentCount++;
                // Per-object progress only reaches 95%; the caller moves the sub-progress to 100%
                // after the colour, transparency and count updates finish.
                progress.Update(currentCount / totalCount * 0.95);
                if (progress.IsCanceled)
                {
                    Result.IsCanceled = true;
                    return false;
                }

                ModelItemType type = GetModelItemType(modelItem);
                // Nested collections inside an item are not taken off and only add to the failure
                // count.
                if (type != ModelItemType.TakeoffableModelItem)
                {
                    Result.IncrementNotTakeoffCount();
                    continue;
                }

                // Ignore current takenoff model item and present notification if possible.
                if (IgnoreTakenoffModelItem(modelItem, context))
                {
                    continue;
                }

                // Get the next available BSValue in the loop of takeoffable model items.
                // 'm_objects_bs_list' Records all objects' BSValue of the current parent model item, including BSValues of an existed takeoff objects.
                // e.g.There is one existed takeoff object and its BSValue is 3, then the new takeoff objects' BSValues should be "1 2 4 5".
                long bsValue = CommonUtilities.GetNextAvailableBSValue(m_objects_bs_list[context.CurrentParentId.Value], bsValueStart);
                bool handleResult = HandleTakeoffableModelItem(modelItem, context, bsValue);
                if (handleResult)
                {
                    // Record handled model item for hidden.
                    takeoffedModelItems.Add(modelItem);
                    m_objects_bs_list[context.CurrentParentId.Value].Add(bsValue);
                    //Increase all saved bsValues, not just next one, to avoid UNIQUE constraint failed(Constraint was implemented as a unique index).
                    bsValueStart = ++bsValue;
                }
                else
                {
                    Result.IncrementNotTakeoffCount();
                    continue;
                }
            }

            //Hide the takenoff model items if option is on;
            bool hidden = ExternalDependence.WorkbookWindowVM.IsTakeoffHidden;
            if (hidden)
            {
                // Hiding is deferred and done once at the end of the run.
                context.ModelItems.AddRange(takeoffedModelItems);
            }

            // Update children model items.
            UpdateModelItems(takeoffedModelItems, context.CurrentParentId.Value);

            // Update children count.
            long oldCount = 0;
            // Only items created in this run have a count; existing target items are not tracked.
            if (Result.NewItemsChildCount.TryGetValue(context.CurrentParentId.Value, out oldCount))
            {
                Result.NewItemsChildCount[context.CurrentParentId.Value] = oldCount + takeoffedModelItems.Count;
            }

            return true;
        }

        /// <summary>
        /// Handle Takeoffable model item.
        /// </summary>
        /// <param name="modelItem">The model item to takeoff.</param>
        /// <param name="context">Takeoff context information.</param>
        ///  <param name="wbs">WBS.</param>
        /// <returns>Ture if the current model item have been handled; otherwise false.</returns>
        private bool HandleTakeoffableModelItem(ModelItem modelItem, ModelTakeoffContext context, long wbs)
        {
            ObjectTable objectTable = DocTakeoff.Objects;
            TakeoffVariableCollection inputVars = objectTable.CreateDefaultInputVariables();
            objectTable.MapModelItemPropertiesToInputVariables(context.CurrentParentId.Value, modelItem, inputVars);
            long objectId = objectTable.InsertModelItemTakeoff(context.CurrentParentId.Value, modelItem.InstanceGuid, inputVars, false);

            if (objectId > 0)
            {
                Result.NewObjectIDs.Add(objectId);
                UpdateWbs(context.UpdateWBSCmd, objectId, wbs);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ignore the current takenoff model item that already exists in item.
        /// </summary>
        /// <param name="modelItem">Model item to takeoff.</param>
        /// <param name="context">Takeoff context information.</param>
        /// <returns>Whether to ignore the current takenoff model item.</returns>
        private bool IgnoreTakenoffModelItem(ModelItem modelItem, ModelTakeoffContext context)
        {
            bool exists = TakeoffExistsInItem(modelItem, context.CurrentParentId.Value);
            if (exists)
            {
                // The per-run answer wins, then the constructor value, then a prompt; "Yes" alone
                // leaves the answer unset so the next duplicate asks again.
                if (!context.IgnoreExistingObjects.HasValue)
                {
                    if (m_ignore_existing_objects.HasValue)
                    {
                        context.IgnoreExistingObjects = m_ignore_existing_objects;
                    }
                    else
                    {
                        NWDialogResult result = NWMessageBox.Show(
                            Application.Resources.TryGetString("TakeoffPlugin_ModelItem_Exists_In_Item"),
                            DialogButtons.YesNoToAllNo);

                        if (result == NWDialogResult.No)  // No
                        {
                            context.IgnoreExistingObjects = false;
                        }
                        else if (result == NWDialogResult.YesToAll) // Yes To All
                        {
                            context.IgnoreExistingObjects = true;
                        }
                        else // Yes: this one is ignored, the next duplicate asks again
                        {
                            return true;
                        }
                    }
                }

                return context.IgnoreExistingObjects.Value;
            }

            return false;
        }

        /// <summary>
        /// Update selection after takeoff.
        /// </summary>
        /// <param name="sources">The input sources information.</param>
        /// <param name="takeoffRes">Model takeoff result.</param>
        private void UpdateSelection(ModelTakeoffSources sources, ModelTakeoffResult takeoffRes)
        {
            if (sources.IsGroupTarget)
            {
                // One new row is selected directly; several are selected together in the tree;
                // zero selects nothing.
                int totalCreatedItems = takeoffRes.NewGroupIDs.Count + takeoffRes.NewItemIDs.Count;

                if (totalCreatedItems == 1)
                {
                    if (takeoffRes.NewGroupIDs.Count == 1)
                    {
                        ExternalDependence.WorkbookWindowVM.SelectRowinItemViewTree(takeoffRes.NewGroupIDs[0], LcTkTableEnum.eITEM_GROUPS);
                    }
                    else
                    {
                        List<long> createdItemIDs = new List<long>(takeoffRes.NewItemIDs.Values);
                        ExternalDependence.WorkbookWindowVM.SelectRowinItemViewTree(createdItemIDs[0], LcTkTableEnum.eITEMS);
                        ExternalDependence.WorkbookWindowVM.SelectRowsinObjectViewPanel(takeoffRes.NewObjectIDs, LcTkTableEnum.eITEMS, createdItemIDs[0]);
                    }

                    return;
                }
                else if (totalCreatedItems > 1)
                {
                    System.Collections.ObjectModel.Collection<KeyValuePair<long, LcTkTableEnum>> rowIDList = new System.Collections.ObjectModel.Collection<KeyValuePair<long, LcTkTableEnum>>();
                    foreach (long groupID in takeoffRes.NewGroupIDs)
                    {
                        rowIDList.Add(new KeyValuePair<long, LcTkTableEnum>(groupID, LcTkTableEnum.eITEM_GROUPS));
                    }

                    foreach (long itemID in takeoffRes.NewItemIDs.Values)
                    {
                        rowIDList.Add(new KeyValuePair<long, LcTkTableEnum>(itemID, LcTkTableEnum.eITEMS));
                    }
                    ExternalDependence.WorkbookWindowVM.SelectRowsinItemViewTree(rowIDList);
                    return;
                }
            }
            else
            {
                // Target is an item, if the selected items are in object page of the current item, select new objects
                LcTkTableEnum tableType = LcTkTableEnum.INVALID;
                long selectedRowID = -1;
                bool selectedInItemViewTree = IsSingleSelectedinItemViewTree(out selectedRowID, out tableType);
                // If the selected tree row is an item or other non-group row, new objects are
                // shown in its object panel.
                if (selectedInItemViewTree && tableType != LcTkTableEnum.eITEM_GROUPS)
                {
                    ExternalDependence.WorkbookWindowVM.SelectRowsinObjectViewPanel(takeoffRes.NewObjectIDs, tableType, selectedRowID);
                    return;
                }

                // Otherwise, select new objects in the selected item
                ExternalDependence.WorkbookWindowVM.SelectRowsinObjectViewPanel(takeoffRes.NewObjectIDs, LcTkTableEnum.eITEMS, sources.TargetTakeoffID.Value);
            }
        }

        /// <summary>
        /// Show warning message in quantification failure.
        /// </summary>
        /// <param name="takeoffRes">Model takeoff result.</param>
        private void ShowWarningMessage(ModelTakeoffResult takeoffRes)
        {
            // A cancel or a full takeoff shows nothing.
            if (takeoffRes.IsCanceled || takeoffRes.NotTakeoffCount <= 0)
            {
                return;
            }

            string warningMsg = string.Empty;
            warningMsg = Application.Resources.TryGetString("TakeoffPlugin_N_Model_Items_Not_Taken_off") + " "
                + Application.Resources.TryGetString("TakeoffPlugin_Explanation_On_Not_Taken_Off");

            if (!string.IsNullOrEmpty(warningMsg))
            {
                // The resource text is a format string whose {0} receives the count of items not
                // taken off.
                warningMsg = string.Format(warningMsg, takeoffRes.NotTakeoffCount);
                NWDialogResult result = NWMessageBox.Show(warningMsg, DialogButtons.YesNoToAllNo);
                // "No" on this prompt opens the help page.
                if (result == NWDialogResult.No)
                {
                    NWHelp.ShowHelp(NWHelp.DefaultHelpFile, "CMD_QUANTIFICATION_QUAFIED_NODES");
                }
            }
        }

        /// <summary>
        /// Update model items.
        /// </summary>
        /// <param name="modelItem">Model items.</param>
        /// <param name="itemID">Corresponding landmarks with modelItem.</param>
        private void UpdateModelItems(ModelItemCollection modelItem, long? itemID)
        {
            // No need to update if no model items were taken off.
            if (modelItem.Count <= 0)
            {
                return;
            }

            // Get current item color and transparency column names.
            List<string> columnNames = new List<string>();
            columnNames.Add(DocTakeoff.Items.Color.Name);
            columnNames.Add(DocTakeoff.Items.Transparency.Name);
            Dictionary<string, string> parameterValues = DatabaseUtilities.SelectEntity(DocTakeoff.Items.DbTableName, itemID.Value, columnNames);

            if (parameterValues.ContainsKey(DocTakeoff.Items.Color.Name))
            {
                int color = 0;
                // The stored colour is a packed ARGB integer; only RGB is applied and alpha is
                // dropped.
                if (Int32.TryParse(parameterValues[DocTakeoff.Items.Color.Name], out color))
                {
                    System.Drawing.Color targetColor = System.Drawing.Color.FromArgb(color);
                    TakeoffUtilities.SetModelItemsColor(modelItem, Api.Color.FromByteRGB(targetColor.R, targetColor.G, targetColor.B));
                }
            }

            if (parameterValues.ContainsKey(DocTakeoff.Items.Transparency.Name))
            {
                double transparent = 0;
                if (double.TryParse(parameterValues[DocTakeoff.Items.Transparency.Name], out transparent))
                {
                    TakeoffUtilities.SetModelItemsTransparency(modelItem, transparent);
                }
            }
        }

        /// <summary>
        /// Item exists the takeoff object.
        /// </summary>
        /// <param name="modelItem">Model item.</param>
        /// <param name="itemID">Corresponding landmarks with modelItem.</param>
        /// <returns>If modelItem exists return true; otherwise return false.</returns>
        private bool TakeoffExistsInItem(ModelItem modelItem, long itemID)
        {
            string query = @"SELECT EXISTS(SELECT 1 FROM {0} WHERE {1} = {2} AND {3} = {4})";

            query = string.Format(query,
                DocTakeoff.Objects.DbTableName,
                DocTakeoff.Objects.Parent.Name, itemID.ToString(),
                DocTakeoff.Objects.ModelItemId.Name, "x'" + BitConverter.ToString(modelItem.InstanceGuid.ToByteArray()).Replace("-", string.Empty) + "'");

            using (PelvotorCommand command = Application.MainDocument.Database.Value.CreateCommand())
            {
                command.CommandText = query;
                using (PelvoTorDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // EXISTS returns 0 or 1 as a 64-bit integer.
                        return ((long)reader[0] != 0);
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Update WBS value.
        /// </summary>
        /// <param name="cmd">SQL command.</param>
        /// <param name="rowId">Row ID.</param>
        /// <param name="wbs">WBS value.</param>
        private void UpdateWbs(PelvotorCommand cmd, long rowId, long wbs)
        {
            cmd.Parameters.Clear();
            PelvotorParameter wbsPara = cmd.CreateParameter();
            wbsPara.ParameterName = m_wbs_para;
            wbsPara.Value = wbs;
            PelvotorParameter rowIdPara = cmd.CreateParameter();
            rowIdPara.ParameterName = m_rowId_para;
            rowIdPara.Value = rowId;
            cmd.Parameters.Add(wbsPara);
            cmd.Parameters.Add(rowIdPara);
            // The command is prepared once and reused for every object, so each call clears the
            // Parameters collection and binds only this object's @WBS/@ROWID pair.
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// TakeoffToSelection is 0, so it is the default value of this type.
    /// </summary>
    public enum ModelTakeoffOperationType
    {
        TakeoffToSelection, ///<Takeoff from toobar while quantity pane is activated.
        TakeoffToRoot,      ///<Takeoff from context menu while model item(s) are selected.
        ItemViewDragDrop,   ///<Drag and drop from model to tree.
        DetailPaneDragDrop, ///<Drag and drop from model to step.
        ObjectPaneDragDrop, ///<Drag and drop from model to object.
    }

    /// <summary>
    /// Has no access modifier, so it is internal to its assembly, unlike the public
    /// ModelTakeoffOperationType.
    /// </summary>
    enum ModelItemType
    {
        /// <summary>
        /// Unknown is 0, the default for an unset value.
        /// </summary>
        Unknown,
        TakeoffableModelItem,       ///<Non-collection node containing takeoffable objects.
        ParentOfTakeoffableModelItem,///<Non-collection node containing takeoffable objects.
        NonTakeoffableModelItem,    ///<Non-collection node that can't be taken off.
        CollectionModelItem,        ///<Non-terminal collection node.
        TerminalCollectionModelItem ///<Terminal collection node.
    };
}
