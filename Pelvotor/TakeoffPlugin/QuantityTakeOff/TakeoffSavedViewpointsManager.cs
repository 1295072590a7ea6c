/*
 * Links takeoff objects in a database table to saved viewpoints of the active document and keeps
 * both sides in step. Viewpoints are looked up by GUID through ResolveGuid. New viewpoints are
 * filed under a folder that is found by its localized display name at the root of the
 * saved-viewpoint tree. The add, update and remove paths first read each object's sheet ID and
 * viewpoint GUID column. They then change document viewpoints and write or clear that column
 * through DatabaseUtilities calls that pair a document-side action with a database delegate
 * returning Commit. Adding skips objects on a sheet other than the current one, while removing
 * them first needs a Yes from a message box.
 */
using System;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
    /// <summary>
    /// 保存视点数据管理器接口
    /// 负责保存视点数据的维护和更新
    /// </summary>
    public class TakeoffSavedViewpointsManager
    {
        #region 保存视点实现

        /// <summary>
        /// 保存视点的文件夹名字
        /// </summary>
        public static string QuantificationSavedViewpointsFolderName
        {
            // The name is read from resources on every access. HasTakeoffViewFolder matches the
            // folder by this exact text, so a folder whose display name differs is not found.
            get
            {
                return Application.Resources.TryGetString("TakeoffPlugin_Viewpoint_Folder_Name");
            }
        }

        /// <summary>
        /// 新创建的保存视点的默认名字
        /// </summary>
        public static string DefaultSavedViewpointrName
        {
            get
            {
                // CreateSavedViewpoint gives every new viewpoint this same name, with no counter
                // or suffix added.
                return Application.Resources.TryGetString("TakeoffPlugin_Viewpoint_Default_Name");
            }
        }

        #region 保存视点界面

        /// <summary>
        /// Cache for the icon, filled on the first successful lookup. While the image file is not
        /// found the cache stays null, and each call searches again.
        /// </summary>
        private static BitmapImage m_viewpoint_image;
        public static BitmapImage GetSaveidViewpointImage()
        {
            if (m_viewpoint_image == null)
            {
                string fileame;
                // FindImage reports the path through its out parameter. A null or empty path
                // leaves the cache unset, and the method returns null.
                ImageUtils.FindImage("Quantification_HasViewpoint_16.png", out fileame);
                if (!string.IsNullOrEmpty(fileame))
                {
                    // The Uri is built as absolute, so the path found must be a full path.
                    m_viewpoint_image = new BitmapImage(new Uri(fileame, UriKind.Absolute));
                }
            }

            return m_viewpoint_image;
        }

        #endregion

        /// <summary>
        /// 获取当前激活图纸的算量Document实例
        /// </summary>
        private static DocumentTakeoff DocTakeoff
        {
            get
            {
                // Read anew on every access, so each use follows whichever document is main at
                // that moment.
                return Application.MainDocument.GetTakeoff();
            }
        }

        /// <summary>
        /// 从转化后图纸获取已保存视点唯一标识ID的保存视点
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static SavedViewpoint GetSavedViewpointWithGuidFromConvertedSheet(Guid guid)
        {
            // 获取当前活动的图纸ID,如果是空图纸或Model dwg转dwf图纸，直接返回NULL
            DocumentInfo docInfo = (DocumentInfo)Application.MainDocument.DocumentInfo;
            // The current sheet is captured before the loop changes the active sheet, so that
            // sheet can be made active again when no sheet holds the GUID.
            SheetInfo currentSheetInfo = docInfo.CurrentSheet;

            if (docInfo != null && docInfo.Children.Count > 0)
            {
                foreach (SheetInfo sheetInfo in docInfo.Children)
                {
                    // Only converted sheets are searched. Other sheets are skipped without being
                    // activated.
                    if (sheetInfo.CheckIsConvertedForSearch())
                    {
                        // Making each candidate sheet active points ActiveDocument at it, so the
                        // next lookup searches that sheet's saved viewpoints. When a match is
                        // found, the method returns with that sheet still active.
                        Application.MainDocument.TrySetActiveSheet(sheetInfo.Id);

                        SavedItem savedItem = Application.ActiveDocument.SavedViewpoints.ResolveGuid(guid);

                        if (savedItem != null)
                        {
                            // The 'as' cast yields null if the GUID belongs to a saved item that
                            // is not a viewpoint. The search ends there without trying later
                            // sheets.
                            return savedItem as SavedViewpoint;
                        }
                    }
                }
            }

            // Reached only when no sheet matched or the document has no child sheets.
            Application.MainDocument.TrySetActiveSheet(currentSheetInfo.Id);

            return null;
        }

        /// <summary>
        /// 根据GUID从NW获取具体的保存视点
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        private static SavedViewpoint GetSavedViewpointWithGuid(Guid guid)
        {
            // Searches only the saved viewpoints of the document that is active now. A caller that
            // needs another sheet must switch to it first, as the method above does.
            SavedItem savedItem = Application.ActiveDocument.SavedViewpoints.ResolveGuid(guid);
            if (savedItem != null)
            {
                return savedItem as SavedViewpoint;
            }

            return null;
        }

        /// <summary>
        /// 判断当前是否存在保存视点集合
        /// </summary>
        /// <param name="viewFolder"></param>
        /// <returns></returns>
        private static bool HasTakeoffViewFolder(ref FolderItem viewFolder)
        {
            // Only direct children of the root are checked. A folder of the same name nested
            // deeper is not found, and if several match, the first one wins.
            foreach (var item in Application.ActiveDocument.SavedViewpoints.RootItem.Children)
            {
                if (string.Equals(item.DisplayName, QuantificationSavedViewpointsFolderName) && item.IsGroup)
                {
                    // The ref argument is overwritten only on a match. Otherwise the caller keeps
                    // the fresh FolderItem it passed in.
                    viewFolder = item as FolderItem;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取保存视点的名字
        /// </summary>
        /// <returns></returns>
        private static string GetNewSavedViewpointName()
        {
            string name = string.Empty;

            name = DefaultSavedViewpointrName;

            return name;
        }

        /// <summary>
        /// 判断添加视点时，当前NW保存视点与具体视点的相机位置是否一致
        /// </summary>
        /// <param name="savedViewpoint"></param>
        /// <returns></returns>
        private static bool CurrentViewEqualToCurrentSavedViewpoint(SavedViewpoint savedViewpoint)
        {
            // Only rotation, position, projection and field height are compared with ==. World-up
            // vector and render style are ignored, so views that differ only in those count as
            // equal.
            if (savedViewpoint.Viewpoint.Rotation == Application.ActiveDocument.CurrentViewpoint.Value.Rotation
                && savedViewpoint.Viewpoint.Position == Application.ActiveDocument.CurrentViewpoint.Value.Position
                && savedViewpoint.Viewpoint.Projection == Application.ActiveDocument.CurrentViewpoint.Value.Projection
                && savedViewpoint.Viewpoint.HeightField == Application.ActiveDocument.CurrentViewpoint.Value.HeightField
            )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 创建新的当前视点的保存视点
        /// </summary>
        /// <returns></returns>
        private static SavedViewpoint CreateSavedViewpointWithCurrentViewpoint()
        {
            // Builds a viewpoint from the live camera instead of copying a saved one.
            // CreateSavedViewpoint uses it whenever the current saved viewpoint is not suitable to
            // copy.
            SavedViewpoint saved_viewpoint = new SavedViewpoint();

            saved_viewpoint.Viewpoint.Rotation = Application.ActiveDocument.CurrentViewpoint.Value.Rotation;
            saved_viewpoint.Viewpoint.Position = Application.ActiveDocument.CurrentViewpoint.Value.Position;
            saved_viewpoint.Viewpoint.Projection = Application.ActiveDocument.CurrentViewpoint.Value.Projection;
            saved_viewpoint.Viewpoint.HeightField = Application.ActiveDocument.CurrentViewpoint.Value.HeightField;

            // The world-up vector is copied only when the current view defines one. Otherwise the
            // new viewpoint keeps its own default.
            if (Application.ActiveDocument.CurrentViewpoint.Value.HasWorldUpVector)
            {
                saved_viewpoint.Viewpoint.WorldUpVector = Application.ActiveDocument.CurrentViewpoint.Value.WorldUpVector;
            }

            if (saved_viewpoint.Viewpoint.HasRenderStyle)
            {
                saved_viewpoint.Viewpoint.RenderStyle = Application.ActiveDocument.CurrentViewpoint.Value.RenderStyle;
            }

            return saved_viewpoint;
        }

        /// <summary>
        /// 更新具体保存视点的名字
        /// </summary>
        /// <param name="savedViewpointGuid"></param>
        /// <param name="savedViewpointName"></param>
        private static void UpdateSavedViewpointName(Guid savedViewpointGuid, string savedViewpointName)
        {
            SavedViewpoint savedViewpoint = GetSavedViewpointWithGuid(savedViewpointGuid);
            // Does nothing when the GUID does not resolve in the active document.
            if (savedViewpoint != null)
            {
                savedViewpoint.DisplayName = savedViewpointName;
            }
        }

        /// <summary>
        /// 根据GUID获取保存视点的名字
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        private static string GetSavedViewpointName(Guid guid)
        {
            SavedViewpoint savedViewpoint = GetSavedViewpointWithGuid(guid);
            if (savedViewpoint != null)
            {
                return savedViewpoint.DisplayName;
            }

            // An empty string is returned both for a missing viewpoint and for one whose name is
            // empty.
            return string.Empty;
        }

        /// <summary>
        /// 设置保存视点为当前视点
        /// </summary>
        /// <param name="guid"></param>
        private static void SetSavedViewpointToCurrentView(Guid guid)
        {
            SavedViewpoint savedViewpoint = GetSavedViewpointWithGuid(guid);

            if (savedViewpoint != null)
            {
                // The viewpoint found by GUID is passed to ReplaceFromCurrentView, and the same
                // GUID is then selected. No new database value is written for it.
                Application.ActiveDocument.SavedViewpoints.ReplaceFromCurrentView(savedViewpoint);
                SelectSavedViewpoint(guid);
            }
        }

        #region 保存视点业务逻辑处理

        /// <summary>
        /// 根据指定项ID 删除保存视点
        /// </summary>
        /// <param name="objectId"></param>
        private static void DeleteSingleSelectedViewpoint(long objectId)
        {
            // Read once before the call, so the document-side removal uses the stored value while
            // the database delegate clears that column.
            Guid viewpoint_guid = DatabaseUtilities.SelectGuid(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SavedViewpointId.Name);

            // The first delegate removes the viewpoint from the document, and the second clears
            // the object's viewpoint column. The resource tooltip labels the operation.
            DatabaseUtilities.DBExecuteOrder(
                delegate ()
                {
                    RemoveSavedViewpointInNW(viewpoint_guid);
                },
                delegate (PelvotorConnection connection)
                {
                    // Writing null unlinks the object, so CanRemoveSavedViewpoint no longer counts
                    // it: a null value fails Guid.TryParse.
                    DatabaseUtilities.UpdateEntity(DocTakeoff.Database.Value, (LcTkTableEnum)LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SavedViewpointId.Name, null);
                    return EndTransactionType.Commit;
                },
                null,
                Application.Resources.TryGetString("TakeoffPlugin_Takeoff_to_Remove_Viewpoint_ToolTip"),
                DatabaseChangedAction.None);
        }

        /// <summary>
        /// 改变多选项下的保存视点
        /// </summary>
        /// <param name="objectsId"></param>
        private static void DeleteMultiSelectedViewpoint(List<long> objectsId)
        {
            // An empty list does nothing. This is also how a multi-object removal ends when
            // nothing was collected to delete.
            if (objectsId.Count > 0)
            {
                DatabaseUtilities.DBExecuteOrder(
                    delegate ()
                    {
                        foreach (long objectId in objectsId)
                        {
                            Guid tempviewpoint_guid = Guid.Empty;

                            // Each GUID is read inside the action. RemoveSavedViewpointInNW does
                            // nothing for a GUID that does not resolve.
                            tempviewpoint_guid = DatabaseUtilities.SelectGuid(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SavedViewpointId.Name);
                            RemoveSavedViewpointInNW(tempviewpoint_guid);
                        }
                        return;
                    },
                    delegate (PelvotorConnection connection)
                    {
                        // All listed objects are unlinked in one commit, matching the document
                        // removals above.
                        foreach (long objectId in objectsId)
                        {
                            DatabaseUtilities.UpdateEntity(DocTakeoff.Database.Value, (LcTkTableEnum)LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SavedViewpointId.Name, null);
                        }
                        return EndTransactionType.Commit;
                    },
                    null,
                    Application.Resources.TryGetString("TakeoffPlugin_Takeoff_to_Remove_Viewpoint_ToolTip"),
                    DatabaseChangedAction.None);
            }
        }

        /// <summary>
        /// 新增保存视点
        /// </summary>
        /// <returns></returns>
        public static Guid CreateSavedViewpoint(out string SavedViewpointName)
        {
            SavedViewpoint save_viewpoint = new SavedViewpoint();

            // Copying the current saved viewpoint is considered only when one is selected and
            // GetSavedItemType reports eSavedPosition. Anything else falls through to building
            // from the camera.
            if (Application.ActiveDocument.SavedViewpoints.CurrentSavedViewpoint != null && LcOpSavedItem.GetSavedItemType(Application.ActiveDocument.SavedViewpoints.CurrentSavedViewpoint) == SavedItemType.eSavedPosition)
            {
                // On a 3D model sheet the current saved viewpoint is copied as it is, even if the
                // camera has moved since it was selected.
                if (Application.ActiveDocument.ActiveSheet.SheetType == SheetType.Model3d)
                {
                    save_viewpoint = (SavedViewpoint)Application.ActiveDocument.SavedViewpoints.CurrentSavedViewpoint.CreateUniqueCopy();
                }
                else if (Application.ActiveDocument.ActiveSheet.SheetType == SheetType.Drawing2d && CurrentViewEqualToCurrentSavedViewpoint((SavedViewpoint)Application.ActiveDocument.SavedViewpoints.CurrentSavedViewpoint))
                {
                    // On a 2D drawing it is copied only when the camera still matches it on the
                    // four fields that CurrentViewEqualToCurrentSavedViewpoint checks. Otherwise
                    // the live view is captured.
                    save_viewpoint = (SavedViewpoint)Application.ActiveDocument.SavedViewpoints.CurrentSavedViewpoint.CreateUniqueCopy();
                }
                else
                {
                    save_viewpoint = CreateSavedViewpointWithCurrentViewpoint();
                }
            }
            else
            {
                save_viewpoint = CreateSavedViewpointWithCurrentViewpoint();
            }

            // The copy's name and GUID are replaced, so its GUID differs from the viewpoint it
            // came from. The out parameter returns the name given.
            save_viewpoint.DisplayName = GetNewSavedViewpointName();
            save_viewpoint.Guid = Guid.NewGuid();
            SavedViewpointName = save_viewpoint.DisplayName;

            // Passed by ref as a placeholder. It is replaced by the existing folder when one is
            // found, and otherwise it becomes the new folder.
            FolderItem viewFolder = new FolderItem();
            if (HasTakeoffViewFolder(ref viewFolder))
            {
                // Index 0 puts the newest viewpoint first in the existing folder.
                Application.ActiveDocument.SavedViewpoints.InsertCopy(viewFolder, 0, save_viewpoint);
            }
            else
            {
                // A new folder is named from the same resource that the search uses, so later
                // calls find it and insert into it.
                viewFolder.DisplayName = QuantificationSavedViewpointsFolderName;
                viewFolder.Guid = Guid.NewGuid();
                /// 如果不创建存放视点的文件夹，则不会选中创建视点tool
                viewFolder.Children.Add(save_viewpoint);
                Application.ActiveDocument.SavedViewpoints.AddCopy(viewFolder);
            }

            // The new viewpoint is made current by resolving its GUID in the document. The
            // returned GUID is what callers store on the object.
            SelectSavedViewpoint(save_viewpoint.Guid);

            return save_viewpoint.Guid;
        }

        /// <summary>
        /// 选择具体保存视点
        /// </summary>
        /// <param name="guid"></param>
        public static void SelectSavedViewpoint(Guid guid)
        {
            SavedViewpoint savedViewpoint = GetSavedViewpointWithGuid(guid);

            // If the GUID does not resolve, null is assigned, which clears the current saved
            // viewpoint.
            Application.ActiveDocument.SavedViewpoints.CurrentSavedViewpoint = savedViewpoint;
        }

        /// <summary>
        /// 更新当前选择的保存视点
        /// </summary>
        public static void SyncObjectSavedViewpointValue(SavedItem savedItem)
        {
            DocumentTakeoff takeoff = Application.MainDocument.GetTakeoff();
            Guid guid = savedItem.Guid;
            // Looks up the row IDs of objects whose viewpoint column holds this item's GUID as a
            // string.
            List<string> result = DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, takeoff.Objects.RowId.Name, takeoff.Objects.SavedViewpointId.Name, guid.ToString());

            // Only the first matching row is handled. With no match, nothing changes.
            if (result.Count > 0)
            {
                long object_id = 0;
                // A row ID that is not numeric skips the update.
                if (long.TryParse(result[0].ToString(), out object_id))
                {
                    DatabaseUtilities.DBExecute(
                     delegate (PelvotorConnection connect)
                     {
                         // Writes null to the object's viewpoint column, unlinking it from this
                         // saved item.
                         DatabaseUtilities.UpdateEntity(connect, (LcTkTableEnum)LcTkTableEnum.eOBJECTS, object_id, takeoff.Objects.SavedViewpointId.Name, null);

                         return EndTransactionType.Commit;
                     },
                     string.Empty,
                     DatabaseChangedAction.None);
                }
            }
        }

        /// <summary>
        /// 判断是否可以创建保存视点
        /// 有模型且算量数据库已经初始化
        /// </summary>
        /// <returns></returns>
        public static bool CanAddOrUpdateSavedViewpoint()
        {
            // Requires at least one model item and an initialized takeoff database before any
            // selection is checked.
            if (CommonUtilities.GetModelItemSize() <= 0 || !DocTakeoff.HasDatabaseInitialized)
            {
                return false;
            }

            if (DocTakeoff.CurrentSelection.Objects.Count > 0)
            {
                // Returns true at the first selected object whose sheet ID parses and equals the
                // current sheet. Objects on other sheets, or with sheet IDs that do not parse, do
                // not count.
                foreach (long selected_object in DocTakeoff.CurrentSelection.Objects)
                {
                    long sheet_id;
                    if (long.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, selected_object, DocTakeoff.Objects.SheetId.Name), out sheet_id))
                    {
                        if (SheetManager.SheetIDEqualCurrentSheetID(sheet_id))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 新增或更新视点
        /// </summary>
        /// <param name="objectsId"></param>
        public static void AddOrUpdateSavedViewpoint(List<long> objectsId)
        {
            // GUIDs of existing viewpoints that will be refreshed from the current view.
            List<Guid> update_savedviewpoints = new List<Guid>();
            long new_objects;
            // Objects without a viewpoint, mapped to Guid.Empty until CreateSavedViewpoint
            // supplies the new GUID.
            Dictionary<long, Guid> add_objects = new Dictionary<long, Guid>();

            foreach (long object_id in objectsId)
            {
                // long.Parse throws if an object's sheet ID is missing or not numeric. That aborts
                // the whole call before the transaction starts, so nothing is changed.
                new_objects = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, object_id, DocTakeoff.Objects.SheetId.Name));
                // Objects on other sheets are neither refreshed nor given viewpoints.
                if (SheetManager.SheetIDEqualCurrentSheetID(new_objects))
                {
                    Guid viewpoint_guid = DatabaseUtilities.SelectGuid(LcTkTableEnum.eOBJECTS, object_id, DocTakeoff.Objects.SavedViewpointId.Name);
                    if (viewpoint_guid != Guid.Empty)
                    {
                        update_savedviewpoints.Add(viewpoint_guid);
                    }
                    else
                    {
                        // Dictionary.Add throws on a duplicate key, so an object ID without a
                        // viewpoint must appear only once in the input.
                        add_objects.Add(object_id, Guid.Empty);
                    }
                }
            }

            string tooltip = Application.Resources.TryGetString("TakeoffPlugin_Takeoff_to_Add_Or_Update_Viewpoint_ToolTip");
            // Refreshes and creations run inside one document transaction labelled with the
            // tooltip.
            using (Application.MainDocument.BeginTransaction(tooltip))
            {
                foreach (Guid current_guid in update_savedviewpoints)
                {
                    // Existing viewpoints are overwritten from the current view. Their stored
                    // GUIDs stay valid, so no database write is made for them.
                    SetSavedViewpointToCurrentView(current_guid);
                }

                DatabaseUtilities.DBExecuteOrder(
                    delegate ()
                    {
                        // The keys are copied into a list, so the loop assigns dictionary values
                        // without enumerating the dictionary it writes to.
                        List<long> new_object_ids = new List<long>(add_objects.Keys);
                        foreach (long new_object_id in new_object_ids)
                        {
                            string savedViewpointName = null;
                            // Each call also selects its new viewpoint, so after several additions
                            // the one created last is current.
                            add_objects[new_object_id] = CreateSavedViewpoint(out savedViewpointName);
                        }
                        return;
                    },
                    delegate (PelvotorConnection connection)
                    {
                        foreach (KeyValuePair<long, Guid> pair in add_objects)
                        {
                            // Stores each new GUID in string form. CanRemoveSavedViewpoint and
                            // RemoveSavedViewpoint later read it back with Guid.TryParse.
                            DatabaseUtilities.UpdateEntity(DocTakeoff.Database.Value, (LcTkTableEnum)LcTkTableEnum.eOBJECTS, pair.Key, DocTakeoff.Objects.SavedViewpointId.Name, pair.Value.ToString());
                        }
                        return EndTransactionType.Commit;
                    },
                    null,
                    string.Empty,
                    DatabaseChangedAction.None);
            }
        }

        /// <summary>
        /// 判断是否可以删除保存视点
        /// </summary>
        /// <returns></returns>
        public static bool CanRemoveSavedViewpoint()
        {
            // Unlike the add check, the sheet is not consulted: any selected object with a
            // parseable, non-empty GUID makes removal possible.
            if (DocTakeoff.CurrentSelection.Objects.Count > 0)
            {
                foreach (long selected_object in DocTakeoff.CurrentSelection.Objects)
                {
                    Guid saved_viewpoint;

                    // A null or malformed value fails TryParse and the object is skipped.
                    if (Guid.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, selected_object, DocTakeoff.Objects.SavedViewpointId.Name), out saved_viewpoint))
                    {
                        if (saved_viewpoint != Guid.Empty)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 删除保存视点
        /// </summary>
        /// <param name="objectsId"></param>
        public static void RemoveSavedViewpoint(List<long> objectsId)
        {
            bool ifSingle = false;

            // A list of zero goes to the multi-object branch. There nothing is collected, and
            // DeleteMultiSelectedViewpoint returns at once.
            ifSingle = objectsId.Count == 1 ? true : false;

            /// 如果只选中了一个
            if (ifSingle)
            {
                Guid guid = Guid.Empty;

                if (Guid.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectsId[0], DocTakeoff.Objects.SavedViewpointId.Name), out guid))
                {
                    if (guid != Guid.Empty)
                    {
                        // long.Parse throws if the sheet ID is missing or not numeric.
                        long sheet_id = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectsId[0], DocTakeoff.Objects.SheetId.Name));
                        if (SheetManager.SheetIDEqualCurrentSheetID(sheet_id))
                        {
                            DeleteSingleSelectedViewpoint(objectsId[0]);
                        }
                        else
                        {
                            // The sheet's name fills the placeholder of the localized prompt.
                            // Deletion happens only on Yes.
                            string sheet_name = SheetManager.GetSheetName(sheet_id);
                            string detail = string.Format(Application.Resources.TryGetString("TakeoffPlugin_delete_single_viewpoint_with_different_sheet"), sheet_name);
                            if (NWMessageBox.Show(detail, DialogButtons.YesNo) == NWDialogResult.Yes)
                            {
                                DeleteSingleSelectedViewpoint(objectsId[0]);
                            }
                        }
                    }
                }
            }
            /// 如果选中了多个
            else
            {
                // Remembers the answer given for the first off-sheet object, so the prompt appears
                // only once per call. The exception is a box closed with a result other than Yes
                // or No, which leaves the status at None.
                CanDeleteViewpointWihtDifferentSheetStatus CanDeleteStatus = CanDeleteViewpointWihtDifferentSheetStatus.None;
                List<long> deleteItems = new List<long>();

                foreach (long objectId in objectsId)
                {
                    Guid guid = Guid.Empty;
                    if (Guid.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SavedViewpointId.Name), out guid))
                    {
                        if (guid != Guid.Empty)
                        {
                            if (CanDeleteStatus == CanDeleteViewpointWihtDifferentSheetStatus.None)
                            {
                                long sheet_id = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SheetId.Name));
                                if (!SheetManager.SheetIDEqualCurrentSheetID(sheet_id))
                                {
                                    // Example: A is on the current sheet, and B and C are on other
                                    // sheets. A is added, and B raises the prompt. Yes adds B and
                                    // then C without asking. No skips B, and for C only the sheet
                                    // check runs, so C is skipped too.
                                    string detail = Application.Resources.TryGetString("TakeoffPlugin_delete_multi_viewpoint_with_different_sheet");
                                    NWDialogResult dialogResult = NWMessageBox.Show(detail, DialogButtons.YesNo);
                                    if (dialogResult == NWDialogResult.Yes)
                                    {
                                        CanDeleteStatus = CanDeleteViewpointWihtDifferentSheetStatus.Yes;
                                        deleteItems.Add(objectId);
                                    }
                                    else if (dialogResult == NWDialogResult.No)
                                    {
                                        // After No, only objects on the current sheet are added,
                                        // and no further prompts appear.
                                        CanDeleteStatus = CanDeleteViewpointWihtDifferentSheetStatus.No;
                                    }
                                }
                                else
                                {
                                    deleteItems.Add(objectId);
                                }
                            }
                            else
                            {
                                if (CanDeleteStatus == CanDeleteViewpointWihtDifferentSheetStatus.Yes)
                                {
                                    // After Yes, later objects are added without their sheet being
                                    // read at all.
                                    deleteItems.Add(objectId);
                                }
                                else if (CanDeleteStatus == CanDeleteViewpointWihtDifferentSheetStatus.No)
                                {
                                    long sheet_id = long.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objectId, DocTakeoff.Objects.SheetId.Name));
                                    if (SheetManager.SheetIDEqualCurrentSheetID(sheet_id))
                                    {
                                        deleteItems.Add(objectId);
                                    }
                                }
                            }
                        }
                    }
                }

                // Deletion runs once for the collected list, after all prompts have been answered.
                DeleteMultiSelectedViewpoint(deleteItems);
            }
        }

        #endregion

        /// <summary>
        /// 删除NW中的保存视点
        /// </summary>
        /// <param name="guid"></param>
        public static void RemoveSavedViewpointInNW(Guid guid)
        {
            SavedViewpoint savedViewpoint = GetSavedViewpointWithGuid(guid);

            if (savedViewpoint != null)
            {
                // The viewpoint is removed from its own parent folder, which need not be the
                // takeoff folder. A GUID that does not resolve is ignored.
                Application.ActiveDocument.SavedViewpoints.Remove(savedViewpoint.Parent, savedViewpoint);
            }
        }

        #endregion

        /// <summary>
        /// None means no off-sheet object has been met yet, or the prompt returned another result.
        /// Yes and No record the answer for the rest of the loop.
        /// </summary>
        private enum CanDeleteViewpointWihtDifferentSheetStatus
        {
            None,
            Yes,
            No
        }
    }
}
