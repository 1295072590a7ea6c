/*
 * Creates virtual takeoff object rows, either under an existing takeoff item or under a newly
 * created one. Each path inserts a row of default input variables and gives it the next available
 * WBS value for that item, seeded with 1, inside one committed transaction. Two of the paths also
 * create a saved viewpoint before the transaction and store its guid on the row. Afterwards the
 * workbook view selects the new row. CanExecute gates these commands on the pane's state and the
 * current selection.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
    public class VirtualTakeoff : BaseTakeoff
    {
        #region Private Method
        /// <summary>
        /// Inserts a row under itemID with a new saved viewpoint, selects it in the workbook and
        /// returns its row id, or -1 when nothing was inserted.
        /// </summary>
        private Int64 TakeOffPlusSavedViewpoint(Int64 itemID)
        {
            Guid savedViewpointGuid;
            TakeoffVariableCollection variables;
            ObjectTable objectTable = DocTakeoff.Objects;
            // -1 means nothing was created; it stays -1 when the object table is null, and the
            // selection step below is then skipped.
            Int64 objectRowId = -1;
            if (objectTable != null)
            {
                variables = objectTable.CreateDefaultInputVariables();
                savedViewpointGuid = Guid.Empty;
                // The first delegate creates the saved viewpoint before the transaction delegate
                // runs, so its guid is ready to be written onto the new row.
                DatabaseUtilities.DBExecuteOrder(() =>
                {
                    string title = null;
                    savedViewpointGuid = TakeoffSavedViewpointsManager.CreateSavedViewpoint(out title);
                },
                (connection) =>
                {
                    objectRowId = objectTable.InsertVirtualTakeoff(itemID, variables);
                    // The item's existing WBS values feed the search for the next free one, seeded
                    // with 1.
                    HashSet<long> set = CommonUtilities.GetBSValueList(itemID, objectTable.GetTableEnum());
                    long initValue = 1;
                    long nextAvailableIndex = CommonUtilities.GetNextAvailableBSValue(set, initValue);
                    DatabaseUtilities.UpdateEntity(DocTakeoff.Database.Value, objectTable.GetTableEnum(), objectRowId, objectTable.WBS.Name, nextAvailableIndex.ToString());
                    DatabaseUtilities.UpdateEntity(DocTakeoff.Database.Value, LcTkTableEnum.eOBJECTS, objectRowId, objectTable.SavedViewpointId.Name, savedViewpointGuid.ToString());
                    // Returning Commit applies the insert, the WBS value and the viewpoint guid
                    // together as one transaction.
                    return EndTransactionType.Commit;
                },
                null,
                Application.Resources.TryGetString("TakeoffPlugin_Takeoff_Create_Virtual_Takeoff_And_Saved_Viewpoint_Tooltip")
                );
            }
            if (objectRowId > 0 && TakeoffWorkbookWindowVM.Instance != null)
            {
                List<long> objectIdsList = new List<long>();
                objectIdsList.Add(objectRowId);
                bool singleSelected = false;
                LcTkTableEnum selectedTableIndex = LcTkTableEnum.INVALID;
                long selectedItemId = -1;
                // If exactly one row is selected in the item view tree, the new row is shown under
                // that selection and its table. Otherwise the target item is first selected in the
                // tree and the row is shown under it.
                singleSelected = IsSingleSelectedinItemViewTree(out selectedItemId, out selectedTableIndex);
                if (singleSelected)
                {
                    TakeoffWorkbookWindowVM.Instance.SelectRowsinObjectViewPanel(objectIdsList, selectedTableIndex, selectedItemId);
                }
                else
                {
                    TakeoffWorkbookWindowVM.Instance.SelectRowinItemViewTree(itemID, LcTkTableEnum.eITEMS);
                    TakeoffWorkbookWindowVM.Instance.SelectRowsinObjectViewPanel(objectIdsList, LcTkTableEnum.eITEMS, itemID);
                }
            }
            return objectRowId;
        }
        /// <summary>
        /// Performs the same insert and WBS assignment as TakeOffPlusSavedViewpoint, but in a
        /// single transaction with no saved viewpoint and no change to the selection. Returns the
        /// new row id, or -1.
        /// </summary>
        private Int64 TakeOff(Int64 itemID)
        {
            TakeoffVariableCollection variables;
            ObjectTable objectTable = DocTakeoff.Objects;
            Int64 objectRowId = -1;
            if (objectTable != null)
            {
                variables = objectTable.CreateDefaultInputVariables();
                DatabaseUtilities.DBExecute((connection) =>
                {
                    objectRowId = objectTable.InsertVirtualTakeoff(itemID, variables);
                    HashSet<long> set = CommonUtilities.GetBSValueList(itemID, objectTable.GetTableEnum());
                    long initValue = 1;
                    long nextAvailableIndex = CommonUtilities.GetNextAvailableBSValue(set, initValue);
                    DatabaseUtilities.UpdateEntity(DocTakeoff.Database.Value, objectTable.GetTableEnum(), objectRowId, objectTable.WBS.Name, nextAvailableIndex.ToString());
                    return EndTransactionType.Commit;
                },
                Application.Resources.TryGetString("TakeoffPlugin_Takeoff_Create_Virtual_Takeoff_Tooltip")
                );
            }
            return objectRowId;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// False when the model item count is zero or less, or when the workbook pane is hidden or
        /// not in item view. With toCurrentSelectedItem it also needs a single actual item in the
        /// tree, and itemName is then read from that item's name column; in every other case
        /// itemName stays empty.
        /// </summary>
        public static bool CanExecute(bool toCurrentSelectedItem, out string itemName)
        {
            bool result = false;
            itemName = String.Empty;
            if (CommonUtilities.GetModelItemSize() <= 0)
            {
                return result;
            }
            if (TakeoffWorkbookPanePlugin.MyPlugin != null && TakeoffWorkbookPanePlugin.MyPlugin.Visible
                && TakeoffWorkbookWindowVM.Instance != null && TakeoffWorkbookWindowVM.Instance.IsItemView)
            {
                if (toCurrentSelectedItem)
                {
                    List<Int64> selectedItemIds;
                    if (BaseTakeoff.HaveSingleActualIteminItemViewTree(out selectedItemIds))
                    {
                        itemName = DatabaseUtilities.SelectEntity(Application.MainDocument.GetTakeoff().Items.DbTableName, selectedItemIds[0], LcTkUtility.ConfigTableNameColumnName);
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
        public Int64 TakeOffToSeletedItem()
        {
            // The row goes to the item id obtained from the base class, together with a new saved
            // viewpoint.
            return TakeOffPlusSavedViewpoint(GetActualItemID());
        }
        public void TakeOffToNewItem()
        {
            // objectRowID starts at 0, so the selection step below runs only once the insert has
            // produced a positive row id.
            Int64 itemID = -1, objectRowID = 0;
            ObjectTable objectTable = DocTakeoff.Objects;
            TakeoffVariableCollection variables = objectTable.CreateDefaultInputVariables();
            Guid savedViewpointGuid = Guid.Empty;
            DatabaseUtilities.DBExecuteOrder(() =>
            {
                string title = null;
                savedViewpointGuid = TakeoffSavedViewpointsManager.CreateSavedViewpoint(out title);
            },
            (connection) =>
            {
                List<Int64> newItemIDs = TakeoffUtilities.GetActualSelectedItemGroupsID();
                DocumentTakeoff docTakeoff = DocumentTakeoff.TakeoffInstance(Application.MainDocument);
                // Exactly one selected group becomes the new item's parent; zero or several
                // selected groups leave the parent null.
                if (newItemIDs != null && newItemIDs.Count == 1)
                {
                    itemID = TakeoffUtilities.CreateTakeoffItem(connection, String.Empty, String.Empty, newItemIDs[0]);
                }
                else
                {
                    itemID = TakeoffUtilities.CreateTakeoffItem(connection, String.Empty, String.Empty, null);
                }
                // The new item and its first object row are created in the same transaction, so
                // they are committed together.
                objectRowID = objectTable.InsertVirtualTakeoff(itemID, variables);
                HashSet<long> set = CommonUtilities.GetBSValueList(itemID, objectTable.GetTableEnum());
                long initValue = 1;
                long nextAvailableIndex = CommonUtilities.GetNextAvailableBSValue(set, initValue);
                DatabaseUtilities.UpdateEntity(DocTakeoff.Database.Value, objectTable.GetTableEnum(), objectRowID, objectTable.WBS.Name, nextAvailableIndex.ToString());
                DatabaseUtilities.UpdateEntity(DocTakeoff.Database.Value, LcTkTableEnum.eOBJECTS, objectRowID, objectTable.SavedViewpointId.Name, savedViewpointGuid.ToString());
                return EndTransactionType.Commit;
            },
            null,
            Application.Resources.TryGetString("TakeoffPlugin_Takeoff_to_New_Catalog_Item_ToolTip")
            );
            //Select rows that has been added
            if (objectRowID > 0 && TakeoffWorkbookWindowVM.Instance != null)
            {
                // Unlike TakeOffPlusSavedViewpoint, the new item is always selected in the tree
                // before its row is shown in the object panel.
                TakeoffWorkbookWindowVM.Instance.SelectRowinItemViewTree(itemID, LcTkTableEnum.eITEMS);
                List<Int64> objectIdsList = new List<long>();
                objectIdsList.Add(objectRowID);
                TakeoffWorkbookWindowVM.Instance.SelectRowsinObjectViewPanel(objectIdsList, LcTkTableEnum.eITEMS, itemID);
            }
        }
        #endregion
    }
}
