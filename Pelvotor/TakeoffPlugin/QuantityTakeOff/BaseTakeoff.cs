/*
 * Answers questions about the current takeoff selection, which is read through a replaceable
 * external dependence, and deletes selected takeoff objects. The selection helpers reduce selected
 * items, steps and step resources to a list of distinct owning item IDs, and the single-item
 * checks are built on that list. Deletion runs in phases. First, rows are mapped to object IDs and
 * filtered through a sheet check that can prompt the user. Next, each object's model item and
 * saved viewpoint are read and the object is removed. Finally, materials and hidden status are
 * refreshed for the collected model items. Progress is reported across the phases, and a cancel
 * skips the phases still to come.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.Api.Plugins;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
    public class BaseTakeoff                                           // 2D 测量支持 3D 数据的核心逻辑，也是一个可供参考的实现
    {
        /// <summary>
        /// Looked up on every access, so it follows the current main document. It yields null when
        /// no document is open, and members that dereference it assume one is.
        /// </summary>
        protected static DocumentTakeoff DocTakeoff                        // - Takeoff 模型文档
        {
            get
            {
                if (Application.MainDocument == null)
                    return null;
                return Application.MainDocument.GetTakeoff();
            }
        }
        /// <summary>
        /// Static and shared by every caller; it supplies the current takeoff selection that all
        /// selection and delete checks read.
        /// </summary>
        protected static ModelTakeoffExternalDependence ExternalDependence = new ModelTakeoffExternalDependence(); // - 测量模块相关功能实现的外部依赖项

        /// <summary>
        /// Replaces the dependence for every later call across the class, since the field is
        /// static.
        /// </summary>
        public static void SetExternalDependence(ModelTakeoffExternalDependence external_dependence)           // 设置外部依赖项
        {
            ExternalDependence = external_dependence;
        }
        /// <summary>
        /// 判断当前项目目录数模型是否是一个单项
        /// </summary>
        /// <param name="selected_entity_id">选中项的 ID</param>
        /// <param name="selected_entity_type">选中项的类型</param>
        public static bool IsSingleSelectedinItemViewTree(out Int64 selected_entity_id, out LcTkTableEnum selected_entity_type)
        {
            // Outputs are preset so that callers see INVALID and -1 whenever false is returned.
            selected_entity_type = LcTkTableEnum.INVALID;
            selected_entity_id = -1;
            TakeoffSelection currentTakeoffSelect = ExternalDependence.CurrentTakeoffSelection;
            if (currentTakeoffSelect == null)
                return false;
            TakeoffTableSelection itemGroups = currentTakeoffSelect.ItemGroups;
            TakeoffTableSelection items = currentTakeoffSelect.Items;
            TakeoffTableSelection steps = currentTakeoffSelect.Steps;
            TakeoffTableSelection stepResources = currentTakeoffSelect.StepResources;
            // Counts selected entities across the four tables, so one item plus one step gives 2
            // and false. When the sum is 1, exactly one branch below matches.
            bool right = ((itemGroups.Count + items.Count + steps.Count + stepResources.Count) == 1);
            if (right)
            {
                if (itemGroups.Count == 1)
                {
                    selected_entity_type = LcTkTableEnum.eITEM_GROUPS;                           // itemgroup          // 当前的选中项
                    selected_entity_id = itemGroups.GetFirstIDInTakeoffTableSelection();
                }
                else if (items.Count == 1)
                {
                    selected_entity_type = LcTkTableEnum.eITEMS;                              // item
                    selected_entity_id = items.GetFirstIDInTakeoffTableSelection();
                }
                else if (steps.Count == 1)
                {
                    selected_entity_type = LcTkTableEnum.LcTkTableStep;                              // step
                    selected_entity_id = steps.GetFirstIDInTakeoffTableSelection();
                }
                else if (stepResources.Count == 1)
                {
                    selected_entity_type = LcTkTableEnum.StepResource;                      // step resource
                    selected_entity_id = stepResources.GetFirstIDInTakeoffTableSelection();
                }
            }
            return right;
        }
        /// <summary>
        /// Builds a list of distinct positive item IDs, in first-seen order, from selected items
        /// and from the items that own selected steps and step resources. Returns null when there
        /// is no selection, when any item group is selected, or when none of the three tables has
        /// entries. For example, item 5 plus steps owned by 5 and 7 gives [5, 7].
        /// </summary>
        static private List<Int64> GetActualSelectedItemsinItemViewTree()                           // 得到实际单选项模型 ID
        {
            TakeoffSelection currentTakeoffSelect = ExternalDependence.CurrentTakeoffSelection;
            if (currentTakeoffSelect == null) return null;

            TakeoffTableSelection itemGroups = currentTakeoffSelect.ItemGroups;
            TakeoffTableSelection items = currentTakeoffSelect.Items;
            TakeoffTableSelection steps = currentTakeoffSelect.Steps;
            TakeoffTableSelection stepResources = currentTakeoffSelect.StepResources;
            TakeoffTableSelection resources = currentTakeoffSelect.Resources;
            TakeoffTableSelection resourceGroups = currentTakeoffSelect.ResourceGroups;

            // Any selected item group yields null, whatever else is selected.
            if (itemGroups != null && itemGroups.Count > 0)
                return null;
            int selectedCount = 0;
            selectedCount += (items != null && items.Count > 0 ? items.Count : 0);
            selectedCount += (steps != null && steps.Count > 0 ? steps.Count : 0);
            selectedCount += (stepResources != null && stepResources.Count > 0 ? stepResources.Count : 0);
            if (selectedCount > 0)
            {
                List<long> result = new List<long>();
                if (items != null && items.Count > 0)
                {
                    foreach (long itemid in items)
                    {
                        // Non-positive IDs are dropped, so the single-item checks never see them.
                        if (itemid > 0)
                        {
                            if (!result.Contains(itemid))
                            {
                                result.Add(itemid);
                            }
                        }
                    }
                }
                if (steps != null && steps.Count > 0)
                {
                    foreach (long stepid in steps)
                    {
                        long itemid = stepid.GetItemIDbyStepID();                       // 根据 stepid 得到 itemid
                        if (itemid > 0)
                        {
                            if (!result.Contains(itemid))
                            {
                                result.Add(itemid);
                            }
                        }
                    }
                }
                if (stepResources != null && stepResources.Count > 0)
                {
                    foreach (long stepResourceId in stepResources)
                    {
                        // Step resources map to their owning item the same way steps do, and
                        // duplicates across all three tables collapse to one entry.
                        long itemid = stepResourceId.GetItemIDbyStepResourceID();
                        if (itemid > 0)
                        {
                            if (!result.Contains(itemid))
                            {
                                result.Add(itemid);
                            }
                        }
                    }
                }
                return result;
            }
            return null;
        }
        /// <summary>
        /// True only when the collected list holds exactly one ID. When false, the list is still
        /// handed out and may be null or hold several IDs.
        /// </summary>
        public static bool HaveSingleActualIteminItemViewTree(out List<long> actual_itemIDs)                    // 判断当前是否是一个单一的 Actual 的情况
        {
            actual_itemIDs = GetActualSelectedItemsinItemViewTree();
            if (actual_itemIDs == null || actual_itemIDs.Count != 1)
                return false;
            if (actual_itemIDs[0] <= 0)
                return false;
            return true;
        }
        /// <summary>
        /// Wraps the list overload; single_item_id stays -1 unless that overload returns true.
        /// </summary>
        public static bool HaveSingleActualIteminItemViewTree(out Int64 single_item_id)                         // 判断当前是否是一个单一的 Actual 的情况
        {
            List<Int64> actual_itemIDs;
            single_item_id = -1;
            if (HaveSingleActualIteminItemViewTree(out actual_itemIDs) &&
                actual_itemIDs != null && actual_itemIDs.Count == 1)
            {
                single_item_id = actual_itemIDs[0];
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the first collected ID even when several items are collected and the single
        /// check fails. Returns -1 when the list is null or empty.
        /// </summary>
        public long GetActualItemID()                                             // 得到实际的 ActualItemID
        {
            List<Int64> actual_itemIDs = null;
            HaveSingleActualIteminItemViewTree(out actual_itemIDs);
            if (actual_itemIDs != null && actual_itemIDs.Count > 0)
                return actual_itemIDs[0];
            else return -1;
        }
        public static bool HaveSingleActualIteminItemViewTree()                               // 判断当前是否是一个单一的 Actual 的情况
        {
            // A non-positive count from GetModelItemSize short-circuits to false before the
            // selection is examined.
            if (CommonUtilities.GetModelItemSize() <= 0)
                return false;

            Int64 itemid;
            return HaveSingleActualIteminItemViewTree(out itemid);
        }
        public static bool CanDeleteObjects()                                                           // 判断当前是否可以删除 objects
        {
            // True when at least one object is selected; no sheet check happens here.
            if (ExternalDependence.CurrentTakeoffSelection != null && ExternalDependence.CurrentTakeoffSelection.Objects.Count > 0) return true;
            else return false;
        }
        /// <summary>
        /// 如果对象有不一样的 sheet，那么删除的时候，会给出一个提示
        /// </summary>
        enum DeleteObjectsWithDifferentSheetStatus
        {
            /// <summary>
            /// None means no answer has been recorded yet in this delete run. Yes and No hold the
            /// first answer, so later objects follow it without another prompt.
            /// </summary>
            None   = 0,
            Yes    = 1,
            No     = 2
        }
        /// <summary>
        /// 单个对象是否可以删除
        /// </summary>
        private static bool CheckObjectCanDelete(bool singleObject, long objectId, ref DeleteObjectsWithDifferentSheetStatus deleteObjectWithDifferentSheet)                       
        {
            bool checkStatus = false;
            // While no answer is recorded, an object on the current sheet passes silently and one
            // on another sheet triggers the prompt. A dialog result other than Yes or No leaves
            // the status at None, so this object is skipped and the next off-sheet object prompts
            // again.
            if (deleteObjectWithDifferentSheet == DeleteObjectsWithDifferentSheetStatus.None)
            {
                long sheetId = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SheetId.Name));
                if (!sheetId.SheetIDEqualCurrentSheetID())
                {
                    string displayMsg = string.Empty;
                    // The single-object message names the object's sheet. If the second read does
                    // not parse, the message stays empty.
                    if (singleObject)
                    {
                        if (long.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SheetId.Name), out sheetId))
                        {
                            string sheetName = SheetManager.GetSheetName(sheetId);
                            displayMsg = string.Format(Application.Resources.TryGetString("TakeoffPlugin_delete_single_Object_with_different_sheet"), sheetName);
                        }
                    }
                    else
                    {
                        displayMsg = Application.Resources.TryGetString("TakeoffPlugin_delete_multi_Object_with_different_sheet");
                    }
                    NWDialogResult result = NWMessageBox.Show(displayMsg, DialogButtons.YesNo);
                    if (result == NWDialogResult.Yes)
                    {
                        deleteObjectWithDifferentSheet = DeleteObjectsWithDifferentSheetStatus.Yes;
                        checkStatus = true;
                    }
                    else if (result == NWDialogResult.No)
                    {
                        deleteObjectWithDifferentSheet = DeleteObjectsWithDifferentSheetStatus.No;
                    }
                }
                else
                {
                    checkStatus = true;
                }
            }
            else if (deleteObjectWithDifferentSheet == DeleteObjectsWithDifferentSheetStatus.Yes)
            {
                // After a Yes, every remaining object passes without its sheet being read.
                checkStatus = true;
            }
            else if (deleteObjectWithDifferentSheet == DeleteObjectsWithDifferentSheetStatus.No)
            {
                // After a No, only objects on the current sheet pass. For example, with objects on
                // sheets A, B and the current sheet and No answered at A, only the current-sheet
                // object is kept.
                long sheetId = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SheetId.Name));
                if (sheetId.SheetIDEqualCurrentSheetID())
                {
                    checkStatus = true;
                }
            }
            return checkStatus;
        }
        /// <summary>
        /// 删除选择的对象
        /// </summary>
        public static bool DeleteSelectedObjects(PelvotorConnection connection, ReadOnlyCollection<object> SelectedRows, LcTkTableEnum tableEnum, Progress progress)
        {
            long objectId;
            List<long> objectIdList = new List<long>();
            // Shared across all rows of this call, so a Yes or No answer applies to every later
            // row.
            DeleteObjectsWithDifferentSheetStatus deleteObjectWithDifferentSheet = DeleteObjectsWithDifferentSheetStatus.None;
            bool stopDelete = false;
            // 获得需要删除的对象Id（过滤不同sheet下的对象）
            int totalCount = SelectedRows.Count;
            int finishedCount = 0;
            foreach (DataRowView rowView in SelectedRows)
            {
                bool singleObject = false;
                // This depends only on the total row count, so it is the same for every row.
                if (SelectedRows.Count == 1)
                {
                    singleObject = true;
                }
                // Each row's configured ID column is mapped to its referenced object, and rows
                // sharing an object add it only once.
                objectId = TakeoffUtilities.GetReferencedObjectId(tableEnum, (long)rowView.Row[LcTkUtility.ConfigTableIDColumnName]);
                if (CheckObjectCanDelete(singleObject, objectId, ref deleteObjectWithDifferentSheet))
                {
                    if (!objectIdList.Contains(objectId))
                    {
                        objectIdList.Add(objectId);
                    }
                }
                finishedCount++;
                // The filtering phase fills 0 to 0.2 of the progress; for example, 2 of 5 rows
                // done reports 0.08.
                progress.Update(0.2 * finishedCount / totalCount);
                if (progress.IsCanceled)
                {
                    stopDelete = true;
                    break;
                }
            }
            progress.Update(0.2);
            // Collects the model item GUIDs of deleted objects for the material and hidden-status
            // refreshes that follow deletion.
            HashSet<Guid> materialDbIds = new HashSet<Guid>();
            if (!stopDelete)
            {
                int count = objectIdList.Count;
                int index = 0;
                using (PelvotorCommand command = DocTakeoff.Database.Value.CreateCommand())
                {
                    const string parameterName = "@Id";

                    // One parameterized query is prepared and reused, with only the parameter
                    // value changing per object ID.
                    command.CommandText = string.Format("Select {0},{1} from {2} where {3} = {4}", DocTakeoff.Objects.ModelItemId.Name, DocTakeoff.Objects.SavedViewpointId.Name, DocTakeoff.Objects.DbTableName, DocTakeoff.Objects.RowId.Name, parameterName);
                    PelvotorParameter parameter = command.CreateParameter();
                    parameter.ParameterName = parameterName;
                    command.Parameters.Add(parameter);
                    foreach (long id in objectIdList)
                    {
                        parameter.Value = id;
                        // Only the first returned row is used, since every path through the body
                        // ends in break.
                        foreach (DataReaderRef row in DataReaderHelper.Select(command))
                        {
                            // The model item is collected before the viewpoint checks, so a
                            // missing or empty viewpoint does not drop it.
                            if (!(row[0] is DBNull))
                            {
                                Guid modelItemId = (Guid)row[0];
                                if (!modelItemId.Equals(Guid.Empty))
                                {
                                    materialDbIds.Add(modelItemId);
                                }
                            }
                            if (row[1] is DBNull)
                            {
                                break;
                            }
                            Guid guid = (Guid)row[1];
                            if (guid.Equals(Guid.Empty))
                            {
                                break;
                            }
                            // The viewpoint is removed only where WPF is hosted; the object row is
                            // deleted either way.
                            if (MainWindow.CanHostWpf)
                                RemoveSavedViewpoint(guid);
                            break;
                        }

                        DatabaseUtilities.DeleteEntity(LcTkTableEnum.eOBJECTS, id);
                        index++;
                        // The deletion phase spans 0.2 to 0.9; for example, 1 of 4 objects deleted
                        // reports 0.7 * 1 / 4 + 0.2 = 0.375. On cancel, objects already deleted
                        // stay deleted and the refreshes below are skipped.
                        progress.Update(0.7 * index / count + 0.2);
                        if (progress.IsCanceled)
                        {
                            stopDelete = true;
                            break;
                        }
                    }
                }
            }
            progress.Update(0.9);
            if (!stopDelete)
            {
                // Materials are refreshed for the model items of all objects deleted in this call.
                TakeoffUtilities.UpdateModelItemMaterialAfterDeleteTakeoffObjects(materialDbIds);
                progress.Update(0.95);
                if (progress.IsCanceled)
                {
                    stopDelete = true;
                }
            }
            if (!stopDelete && MainWindow.CanHostWpf)
            {
                UpdateHiddenStatusAfterDelete(materialDbIds);
            }
            progress.Update(1);
            if (progress.IsCanceled)
            {
                stopDelete = true;
            }
            // True only when no cancellation was seen in any phase, including at the final update.
            return !stopDelete;
        }

        // The viewpoints manager holds a WPF image: only where WPF is hosted.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RemoveSavedViewpoint(Guid guid)
        {
            // NoInlining keeps this call in its own method, so the JIT resolves the WPF-dependent
            // type only when the method actually runs, which callers guard with CanHostWpf.
            TakeoffSavedViewpointsManager.RemoveSavedViewpointInNW(guid);
        }

        // The workbook view model is WPF: only where WPF is hosted.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void UpdateHiddenStatusAfterDelete(HashSet<Guid> materialDbIds)
        {
            // Skipped when the workbook view model has not been created. Otherwise its current
            // hide flags decide the refreshed visibility.
            if (TakeoffWorkbookWindowVM.Instance != null)
            {
                TakeoffUtilities.UpdateModelItemHiddenStatusAfterDeleteTakeoffObjects(materialDbIds, TakeoffWorkbookWindowVM.Instance.IsTakeoffHidden, TakeoffWorkbookWindowVM.Instance.IsOthersHidden);
            }
        }
    }
}
