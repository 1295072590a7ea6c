/*
 * Detects drift between takeoff objects stored in the document database and the model items they
 * were taken from, then writes the outcome back. Rows for the sheet that is current at
 * construction are paired with their model item by instance guid. Each takeoff variable is
 * compared with values freshly mapped from that model item, and value or unit differences are
 * flagged on the variable. Rows belonging to stored sheets that no longer exist in the document
 * are marked Deleted and their flags cleared. Refresh collects results for a later Update call,
 * while RefreshPerRow compares and saves row by row with progress and cancellation.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh
{
    using TakeoffPlugin = Autodesk.Pelvotor.TakeoffPlugin;
    /// <summary>
    /// One drift result per takeoff object row: the query helpers fill RowId and ModelItemId, and
    /// the compare methods complete the rest before it is saved.
    /// </summary>
    public class ModelRefreshCompare
    {
        /// <summary>
        /// Row ID of takeoff object
        /// </summary>
        public long RowId { get; set; }
        /// <summary>
        /// Inside takeoff objects the store instance guid of model item
        /// </summary>
        public System.Guid ModelItemId { get; set; }
        /// <summary>
        /// Result of drift comparison
        /// </summary>
        public ModelRefreshStatus Status { get; set; }
        /// <summary>
        /// edit done i.e. the collection contents are then saved to db in a subsequent call
        /// </summary>
        public bool NeedUpdate { get; set; }
        /// <summary>
        /// Input variables read for the row; their PropertyStatus flags are edited in place, and
        /// the collection is written back only when NeedUpdate is set.
        /// </summary>
        public TakeoffVariableCollection TakeoffObject { get; set; }
        /// <summary>
        /// Default input variables filled from the live model item; set only when that item was
        /// found, so it stays null for rows marked Deleted.
        /// </summary>
        public TakeoffVariableCollection ModelObject { get; set; }
    }

    public class ModelRefresh
    {
        /// <summary>
        /// Results of the last Refresh; Update iterates this list, so Refresh must run before
        /// Update.
        /// </summary>
        private List<ModelRefreshCompare> m_model_refresh_compare;
        /// <summary>
        /// Captured once at construction, so a later sheet switch is not seen by this instance.
        /// </summary>
        private Guid m_sheet_guid;

        public ModelRefresh()
        {
            m_sheet_guid = Application.MainDocument.DocumentInfo.Value.CurrentSheet.Guid;
        }

        /// <summary>
        /// Reimplements the model refresh API to get data to be used as needed
        /// </summary>
        /// <returns>
        /// True if any takeoff objects were compared
        /// </returns>
        public bool Refresh()
        {
            //get all takeoff objects on the current sheet
            m_model_refresh_compare = RetrieveTakeoffModelRefreshCompare(m_sheet_guid);
            // Each row on the current sheet is checked against the model; a row whose model item
            // cannot be found ends up Deleted inside CompareModel.
            foreach (ModelRefreshCompare compare in m_model_refresh_compare)
            {
                CompareModel(compare);
            }

            //get all takeoff objects which were done on another sheet
            List<Guid> all_sheets = RetrieveAllStoredSheetGuid();
            // A sheet guid that is stored in the database but absent from the document's children
            // has no sheet to compare against, so its rows are marked Deleted and appended to the
            // same result list.
            foreach (Guid sheet_guid in all_sheets)
            {
                if (!TestSheetGuidExistInDocument(sheet_guid))
                {
                    List<ModelRefreshCompare> deletedItem = RetrieveTakeoffModelRefreshCompare(sheet_guid);
                    foreach (ModelRefreshCompare deleted in deletedItem)
                    {
                        UpdateDeletedCompare(deleted);
                        m_model_refresh_compare.Add(deleted);
                    }
                }
            }
            // With no rows on the current sheet and no orphaned sheets this returns false, telling
            // the caller there is nothing for Update to save.
            return m_model_refresh_compare.Count > 0;
        }

        /// <summary>
        /// Saves every collected status, but writes the edited variables only for rows whose flags
        /// changed, so an unchanged row costs a single status write.
        /// </summary>
        public void Update()
        {
            //save results to db
            foreach (ModelRefreshCompare compare in m_model_refresh_compare)
            {
                // Status is written for every row, including Ok, so a Changed or Deleted value
                // left by an earlier run is overwritten.
                UpdateTakeoffObjectStatus(compare.RowId, compare.Status);
                //perform dbupdate, nees update really means the takeoff object 
                //is out of sync with model. the user can accept/reject the changes
                if (compare.NeedUpdate)
                {
                    DocTakeoff.Objects.UpdateInputVariables(compare.RowId, compare.TakeoffObject);
                }
            }
        }

        /// <summary>
        /// Does the work of Refresh followed by Update, but saves each row right after comparing
        /// it. If the user cancels, rows already processed keep their new status and the remaining
        /// rows keep their old one.
        /// </summary>
        public void RefreshPerRow(Progress progress)
        {
            //GET all takeoff objects
            List<ModelRefreshCompare> all_takeoff_objects_on_current_sheet = RetrieveTakeoffModelRefreshCompare(m_sheet_guid);
            List<ModelRefreshCompare> all_takeoff_objects_on_other_sheets = new List<ModelRefreshCompare>();
            List<Guid> all_sheets = RetrieveAllStoredSheetGuid();
            foreach (Guid sheet_guid in all_sheets)
            {
                if (!TestSheetGuidExistInDocument(sheet_guid))
                {
                    List<ModelRefreshCompare> deletedItem = RetrieveTakeoffModelRefreshCompare(sheet_guid);
                    all_takeoff_objects_on_other_sheets.AddRange(deletedItem);
                }
            }

            // When total is zero neither loop runs, so the division below never sees a zero
            // divisor. Example: 3 current rows and 1 orphaned row report 0.25, 0.5, 0.75 and 1.0.
            int total = all_takeoff_objects_on_current_sheet.Count + all_takeoff_objects_on_other_sheets.Count;
            int current = 0;
            foreach (ModelRefreshCompare compare in all_takeoff_objects_on_current_sheet)
            {
                ++current;
                // Progress is reported before the row's work, so the last row shows 1.0 while it
                // is still being processed.
                progress.Update((double)current / total);
                CompareModel(compare);
                UpdateTakeoffObjectStatus(compare.RowId, compare.Status);
                if (compare.NeedUpdate)
                {
                    DocTakeoff.Objects.UpdateInputVariables(compare.RowId, compare.TakeoffObject);
                }
                // Cancellation is checked only after the row is saved, so the row in hand is
                // always finished before returning.
                if (progress.IsCanceled)
                {
                    return;
                }
            }
            foreach (ModelRefreshCompare deleted in all_takeoff_objects_on_other_sheets)
            {
                ++current;
                progress.Update((double)current / total);
                // Orphaned rows skip the model lookup entirely and are marked Deleted directly.
                UpdateDeletedCompare(deleted);
                UpdateTakeoffObjectStatus(deleted.RowId, deleted.Status);
                if (deleted.NeedUpdate)
                {
                    DocTakeoff.Objects.UpdateInputVariables(deleted.RowId, deleted.TakeoffObject);
                }
                if (progress.IsCanceled)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Forces invalidation of all takeoff object status
        /// so model refresh might try recalculating the all status
        /// </summary>
        public void InvalidateRefreshStatus()
        {
            LcTkConfigManager manager = LcTkConfigManager.Instance;
            // Clears the stored status column through the config manager; the next Refresh plus
            // Update, or RefreshPerRow, writes fresh values for each row it reaches.
            manager.FastCleanObjectModelRefreshStatus();
        }
        
        /// <summary>
        /// Marks a row Deleted. Every variable flag that is not None is reset to None, and
        /// NeedUpdate records whether any were reset, so the write-back happens only when needed.
        /// Always returns true.
        /// </summary>
        private bool UpdateDeletedCompare(ModelRefreshCompare deleted)
        {
            //not stored. do a quick stale check on variables and update it
            TakeoffVariableCollection takeoff_object = DocTakeoff.Objects.SelectInputVariables(deleted.RowId);
            bool fails = false;
            foreach (TakeoffVariable variable in takeoff_object)
            {
                //always set it to none if external deleted otherwise it stays stale
                if (variable.PropertyStatus != ModelRefreshPropertyStatus.None)
                {
                    fails = true;
                    variable.PropertyStatus = ModelRefreshPropertyStatus.None;
                }
            }
            deleted.Status = ModelRefreshStatus.Deleted;
            deleted.NeedUpdate = fails;
            deleted.TakeoffObject = takeoff_object;
            return true;
        }
        /// <summary>
        /// Does the same flag clearing as UpdateDeletedCompare but leaves the row's status Ok
        /// instead of Deleted.
        /// </summary>
        private bool InvalidateCompare(ModelRefreshCompare invalidate)
        {
            //not stored. do a quick stale check on variables and update it
            TakeoffVariableCollection takeoff_object = DocTakeoff.Objects.SelectInputVariables(invalidate.RowId);
            bool fails = false;
            foreach (TakeoffVariable variable in takeoff_object)
            {
                //always set it to none if external deleted otherwise it stays stale
                if (variable.PropertyStatus != ModelRefreshPropertyStatus.None)
                {
                    fails = true;
                    variable.PropertyStatus = ModelRefreshPropertyStatus.None;
                }
            }
            invalidate.Status = ModelRefreshStatus.Ok;
            invalidate.NeedUpdate = fails;
            invalidate.TakeoffObject = takeoff_object;
            return true;
        }
        /// <summary>
        /// Fills the status, flags and variable collections of one row and returns whether a
        /// write-back is needed. When the model item is missing it returns true even if no flags
        /// were reset, while NeedUpdate holds the exact value.
        /// </summary>
        private bool CompareModel(ModelRefreshCompare compare)
        {
            bool fails = false;
            System.Guid instance_guid = compare.ModelItemId;
            // Only the first model item carrying this instance guid is used; any later items with
            // the same guid are ignored.
            ModelItem model_item = RetrieveFirstModelItemOfGuid(instance_guid);
            if (model_item == null)
            {
                //not stored. do a quick stale check on variables and update it
                fails = true;
                UpdateDeletedCompare(compare);
            }
            else
            {
                //compare to model
                TakeoffVariableCollection takeoffObject = DocTakeoff.Objects.SelectInputVariables(compare.RowId);
                TakeoffVariableCollection modelObject = DocTakeoff.Objects.CreateDefaultInputVariables();
                // The row's item id is passed to the mapping call together with the model item,
                // which fills the fresh default collection so it can be compared with the stored
                // one.
                long itemId = TakeoffPlugin.Utils.TakeoffUtilities.GetItemIDbyObjectID(compare.RowId);
                DocTakeoff.Objects.MapModelItemPropertiesToInputVariables(itemId, model_item, modelObject);
                // fails starts false and can only be switched to true by the comparison, never
                // back.
                ModelRefreshStatus status = CompareTakeoffVariableCollection(takeoffObject, modelObject, ref fails);
                compare.Status = status;
                compare.NeedUpdate = fails;
                compare.TakeoffObject = takeoffObject;
                compare.ModelObject = modelObject;
            }

            return fails;
        }
        /// <summary>
        /// Pairs variables by index, so both collections must hold the same definitions in the same
        /// order, and modelObject needs at least takeoffObject.Count entries. Example: a variable
        /// whose value differs gets PropValueChanged, the result becomes Changed and update is set;
        /// a matching variable still flagged from an earlier run is reset to None and sets update,
        /// while the result stays Ok.
        /// </summary>
        private ModelRefreshStatus CompareTakeoffVariableCollection(
            TakeoffVariableCollection takeoffObject,
            TakeoffVariableCollection modelObject,
            ref bool update)
        {
            ModelRefreshStatus result = ModelRefreshStatus.Ok;
            int count = takeoffObject.Count;
            for (int i = 0; i < count; ++i)
            {
                TakeoffVariable left = takeoffObject.GetItem(i);
                TakeoffVariable right = modelObject.GetItem(i);
                ModelRefreshPropertyStatus comparison = CompareTakeoffVariable(left, right);
                if (comparison != ModelRefreshPropertyStatus.None)
                {
                    // Overwrites rather than merges the previous flags, so a variable that moved
                    // from unit drift to value drift shows only the current difference.
                    left.PropertyStatus = comparison;
                    result = ModelRefreshStatus.Changed;
                    update = true;
                }
                else
                {
                    //not stored. do a quick stale check on variables and update it
                    if (left.PropertyStatus != ModelRefreshPropertyStatus.None)
                    {
                        left.PropertyStatus = ModelRefreshPropertyStatus.None;
                        update = true;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns a flag set: PropValueChanged and UnitsChanged can both be set for one variable,
        /// and None means no drift. If the definition fixes the value or the units, that half of
        /// the check is skipped.
        /// </summary>
        private ModelRefreshPropertyStatus CompareTakeoffVariable(TakeoffVariable takeoffObject, TakeoffVariable modelObject)
        {
            TakeoffVariableDefinition def = takeoffObject.Definition;
            ModelRefreshPropertyStatus result = ModelRefreshPropertyStatus.None;

            if (!def.HasFixedValue)
            {
                // The takeoff side is compared through its original value and original units,
                // while the model side uses its active value and units.
                VariantData orig_value = takeoffObject.CalculateOriginalValue();
                VariantData active_value = modelObject.ActiveValue;
                bool isSame = false;
                // Doubles use a relative tolerance of 1e-9, so rounding noise is not reported as a
                // change; any other type pair falls back to VariantData equality.
                if (orig_value.IsDouble && active_value.IsDouble)
                {
                    isSame = AlmostEqualRelative(orig_value.ToDouble(), active_value.ToDouble(), 1e-9);
                }
                else
                {
                    isSame = orig_value == active_value;
                }
                if (!isSame)
                {
                    result |= ModelRefreshPropertyStatus.PropValueChanged;
                }
            }
            if (!def.HasFixedUnits)
            {
                TakeoffUnits units = takeoffObject.OriginalUnits;
                TakeoffUnits units2 = modelObject.Units;
                if (units != units2)
                {
                    result |= ModelRefreshPropertyStatus.UnitsChanged;
                }
            }

            return result;
        }

        /// <summary>
        /// Looked up on every access, so it always follows the current main document.
        /// </summary>
        private static Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff DocTakeoff
        {
            get { return Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff(); }
        }

        #region Queries

        private static long RetrieveSheetId(Guid sheetGuid)
        {
            return DocTakeoff.SheetIds.GetRowId(sheetGuid);
        }

        /// <summary>
        /// Translates the sheet guid to its row id in the sheet id table, then lists that sheet's
        /// takeoff rows.
        /// </summary>
        private static List<ModelRefreshCompare> RetrieveTakeoffModelRefreshCompare(Guid sheetGuid)
        {
            long sheetId = RetrieveSheetId(sheetGuid);
            return RetrieveTakeoffModelRefreshCompare(sheetId);
        }

        /// <summary>
        /// True when at least one object row has a status that the named SQL function changes when
        /// applied to it. EXISTS yields 0 or 1, which is read as a 64-bit integer.
        /// </summary>
        public static bool ContainsChangedAndDeletedStatus()
        {
            ObjectTable objectTable = DocTakeoff.Objects;
            string FindChangedStatus = string.Format(
                "SELECT EXISTS(SELECT 1 from {0} WHERE {1} IS NOT {2}({3}))",
                objectTable.DbTableName,
                objectTable.Status.Name,
                LcTkUtility.RemoveChangedAndDeletedStatusFunc,
                objectTable.Status.Name
                );
            using (PelvotorConnection Connection = Application.MainDocument.Database.Value)
            {
                PelvotorCommand cmd = Connection.CreateCommand();
                cmd.CommandText = FindChangedStatus;
                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    bool result = false;
                    if (reader.Read())
                    {
                        result = reader.GetInt64(0) != 0;
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Lists rows whose status is not null and not the literal in the query, reading them the
        /// same way as the per-sheet query below.
        /// </summary>
        private static List<ModelRefreshCompare> RetrieveAllTakeoffModelRefreshCompare()
        {
            ObjectTable objectTable = DocTakeoff.Objects;
            string FindSheetIds = string.Format("SELECT {0}, {1} from {2} WHERE {3} IS NOT NULL AND {3} IS NOT {4}",
                objectTable.RowId.Name,
                objectTable.ModelItemId.Name,
                objectTable.DbTableName,
                objectTable.Status.Name,
                4
                );
            List<ModelRefreshCompare> retlist = new List<ModelRefreshCompare>();
            using (PelvotorConnection Connection = Application.MainDocument.Database.Value)
            {
                PelvotorCommand cmd = Connection.CreateCommand();
                cmd.CommandText = FindSheetIds;
                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long row_id = reader.GetInt64(0);
                        object bsTempId = reader[1];
                        if (!(bsTempId is System.DBNull))
                        {
                            Guid bsId = (Guid)bsTempId;
                            retlist.Add(new ModelRefreshCompare() { RowId = row_id, ModelItemId = bsId });
                        }
                    }
                }
            }
            return retlist;
        }
        /// <summary>
        /// Rows with a null model item id are skipped, so rows not linked to a model item never
        /// enter the comparison.
        /// </summary>
        private static List<ModelRefreshCompare> RetrieveTakeoffModelRefreshCompare(long sheetId)
        {
            ObjectTable objectTable = DocTakeoff.Objects;
            // The sheet id is a long and is formatted straight into the SQL text.
            string FindSheetIds = string.Format("SELECT {0}, {1} from {2} where {3} == {4}",
                objectTable.RowId.Name,
                objectTable.ModelItemId.Name,
                objectTable.DbTableName,
                objectTable.SheetId.Name,
                sheetId
                );
            List<ModelRefreshCompare> retlist = new List<ModelRefreshCompare>();
            using (PelvotorConnection Connection = Application.MainDocument.Database.Value)
            {
                PelvotorCommand cmd = Connection.CreateCommand();
                cmd.CommandText = FindSheetIds;
                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long row_id = reader.GetInt64(0);
                        object bsTempId = reader[1];
                        if (!(bsTempId is System.DBNull))
                        {
                            Guid bsId = (Guid)bsTempId;
                            retlist.Add(new ModelRefreshCompare() { RowId = row_id, ModelItemId = bsId });
                        }
                    }
                }
            }
            return retlist;
        }

        /// <summary>
        /// Writes the single status column through the config manager rather than updating the
        /// whole row.
        /// </summary>
        internal static void UpdateTakeoffObjectStatus(long rowId, ModelRefreshStatus status)
        {
            LcTkConfigManager manager = LcTkConfigManager.Instance;
            manager.FastUpdateObjectModelRefreshStatusColumn(rowId, status);
        }

        #endregion

        #region SheetGuid functions

        /// <summary>
        /// Reads every sheet guid recorded in the sheet id table; null entries are skipped, and
        /// duplicates would be returned as they are.
        /// </summary>
        private static List<Guid> RetrieveAllStoredSheetGuid()
        {
            SheetIdTable sheetIdTable = DocTakeoff.GetSheetIdTable();
            string FindSheetIds = string.Format("SELECT {0} FROM {1}",
                sheetIdTable.SheetId.Name,
                sheetIdTable.DbTableName
                );
            List<Guid> retlist = new List<Guid>();
            using (PelvotorConnection Connection = Application.MainDocument.Database.Value)
            {
                PelvotorCommand cmd = Connection.CreateCommand();
                cmd.CommandText = FindSheetIds;
                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object bsTempId = reader[0];
                        if (!(bsTempId is System.DBNull))
                        {
                            Guid bsId = (Guid)bsTempId;
                            retlist.Add(bsId);
                        }
                    }
                }
            }
            return retlist;
        }

        /// <summary>
        /// A negative index means no child of the document info has this guid, so any non-negative
        /// index counts as present.
        /// </summary>
        private static bool TestSheetGuidExistInDocument(Guid sheetGuid)
        {
            DocumentInfo current = Application.MainDocument.DocumentInfo.Value;
            int iFoundItemIndex = current.Children.IndexOfGuid(sheetGuid);
            return iFoundItemIndex >= 0;
        }

        #endregion

        /// <summary>
        /// Relative comparison scaled by the larger magnitude. Example: 1000 and 1000.0000005
        /// differ by 5e-7, which is within 1000.0000005 × 1e-9 ≈ 1e-6, so they are equal. 0 and
        /// 1e-20 differ by 1e-20, which is above 1e-29, so they are unequal. Two zeros are equal
        /// because 0 &lt;= 0.
        /// </summary>
        internal static bool AlmostEqualRelative(double first, double second, double maxRelDiff = 1e-09)
        {
            double diff = Math.Abs(first - second);
            first = Math.Abs(first);
            second = Math.Abs(second);
            // Find the largest
            double largest = (second > first) ? second : first;
            return diff <= largest * maxRelDiff;
        }
        
        /// <summary>
        /// Searches all items of the document's models, root items included, and returns the first
        /// one whose instance guid matches, or null when none does.
        /// </summary>
        internal static ModelItem RetrieveFirstModelItemOfGuid(Guid guid)
        {
            ModelItem foundItem = null;
            var collection = Application.MainDocument.Models.RootItemDescendantsAndSelf.WhereInstanceGuid(guid);
            foreach (ModelItem item in collection)
            {
                foundItem = item;
                break;
            }
            return foundItem;
        }

    }
}
