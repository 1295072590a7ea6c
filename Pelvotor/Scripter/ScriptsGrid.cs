/*
 * Shows saved script items as a tree grid with a tri-state "active" checkbox column, and serves as
 * both the grid's update interface and its element interface. Each row's check state is read from
 * the LcAnScriptGUI singleton. Checkbox edits, renames and moves are sent back to that same
 * singleton. Root rows come from a ScriptEnumerator, and path lookups resolve against the script
 * root folder. The Delete key is passed on to listeners as DeleteKeyPressed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.SavedItemsGrid;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Scripter
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcOpKernel = PelvoTor.clr.LcOpKernel;
    using LcUInt32Vector = PelvoTor.clr.LcUInt32Vector;
    using LcOpGroupItem = PelvoTor.clr.LcOpGroupItem;
    public class ScriptsGrid : Autodesk.Pelvotor.Gui.Common.SavedItemsGrid.Grid<Autodesk.Pelvotor.Api.SavedItem>,
                               Autodesk.Pelvotor.Gui.Common.SavedItemsGrid.ISavedItemElement<Autodesk.Pelvotor.Api.SavedItem>,
                               Autodesk.Pelvotor.Gui.Common.SavedItemsGrid.IUpdateGrid<SavedItem>
    {


        /// <summary>
        /// Folder is the index into s_images of the folder icon, matching the first entry of
        /// s_image_names.
        /// </summary>
        private enum eIcons
        {
            Folder,
            NumIcons
        }
        /// <summary>
        /// Per-instance icon cache, null until ImageFor first runs.
        /// </summary>
        private Icon[] s_images;
        private string[] s_image_names = 
				{
                    "FoldersIcon.ico"
				};

        /// <summary>
        /// Index of the active checkbox column, assigned in SetUpColumns; stays -1 until then.
        /// </summary>
        private int m_column_active = (-1);

        public event EventHandler DeleteKeyPressed;


        public ScriptsGrid()
        {
            // The grid gets its rows, icons and change handling from this object's own IUpdateGrid
            // implementation.
            Interface = this;
            SetUpColumns();

            Idle += delegate(Object e, EventArgs ae)
             {
                 IdleUpdate();
             };

        }

        public void MoveList(int delta)
        {
        }


        private void SetUpColumns()
        {
            // AddColumn returns the column index, which UpdateFrom and ColumnChanged use to
            // address the same cell; tri-state allows a mixed value for folders.
            m_column_active = AddColumn(Application.Resources.GetStringSafe("Animator_ActiveColumn"), eColumnType.CheckBoxTriState);

        }


        //
        // IUpdateGrid members
        //
        void IUpdateGrid<SavedItem>.UpdateFrom(SavedItem item, RowEntry row)
        {
            // Maps the script status to a check state: filtered gives Unchecked, filtered-in gives
            // Checked, mixed gives Indeterminate. Any other status leaves the cell's previous
            // value in place.
            switch (LcAnScriptGUI.Instance().IsItemActive(item))
            {
                case LcAnScriptGUIFolderStatus.kAnScriptGUIFiltered:
                    row[m_column_active].Value = NWCheckState.Unchecked;
                    break;
                case LcAnScriptGUIFolderStatus.kAnScriptFilteredIn:
                    row[m_column_active].Value = NWCheckState.Checked;
                    break;
                case LcAnScriptGUIFolderStatus.kAnScriptFilteredMixed:
                    row[m_column_active].Value = NWCheckState.Indeterminate;
                    break;
            }


        }

        void IUpdateGrid<SavedItem>.ColumnChanged(EntryT<SavedItem> entry, RowEntry row, int column)
        {
            // Only edits to the active column are passed on; edits to other columns are ignored.
            if (column == m_column_active)
            {
                // checkbox controlling the active state
                bool active = (NWCheckState)(row[m_column_active].Value) == NWCheckState.Checked;

                // Only Checked counts as active, so both Unchecked and Indeterminate send false.
                LcAnScriptGUI.Instance().ChangeActiveStatus(true, entry.Item, active);

            }

        }


        bool IUpdateGrid<SavedItem>.IsFolder(SavedItem item)
        {

            // return true if this item is a folder
            return item as FolderItem != null;

        }


        Icon IUpdateGrid<SavedItem>.ImageFor(SavedItem item)
        {
            // load once, on first use
            if (s_images == null)
            {
                // Icons are loaded on the first call and reused on later calls.
                s_images = ImageUtils.LoadIcons(s_image_names);
            }

            // return appropriate image for this item

            if (item as FolderItem != null)
            {
                return s_images[(int)eIcons.Folder];
            }

            // anything else uses default icons
            return null;
        }


        /// <summary>
        /// A new enumerator is returned on each call, so callers always start from the first root
        /// item.
        /// </summary>
        IEnumerator<SavedItem> IUpdateGrid<SavedItem>.GetRootItems()
        {
            // return enumerator that lists root elements
            return new ScriptEnumerator();
        }



        LcOpKernel IUpdateGrid<SavedItem>.GetState()
        {
            // return the application state object
            return Application.MainDocument.State;
        }


        ISavedItemElement<SavedItem> IUpdateGrid<SavedItem>.GetElementInterface()
        {
            // the SavedItemElement of the item we program
            return this;
        }


        void IUpdateGrid<SavedItem>.DeletePressed()
        {
            // forward to the higher level
            if (DeleteKeyPressed != null)
            {
                // The event is raised only when someone has subscribed to it.
                DeleteKeyPressed(this, new EventArgs());
            }

        }


        void IUpdateGrid<SavedItem>.FinishedUpdating()
        {
            // no special update done
        }




        //
        // ISavedItemElement members
        //
        bool ISavedItemElement<SavedItem>.ReplaceElement(SavedItem oldElement, SavedItem newElement)
        {
            // Only a display-name change is acted on. The method returns true only when the rename
            // succeeds; any other difference, or a failed rename, gives false.
            if (oldElement.DisplayName != newElement.DisplayName)
            {

                // ask plugin to rename the script
                if (LcAnScriptGUI.Instance().RenameItem(false, oldElement, newElement.DisplayName))
                {
                    return true;
                }

            }

            return false;

        }


        bool ISavedItemElement<SavedItem>.MoveItem(Autodesk.Pelvotor.Api.GroupItem parent, int index, SavedItem item)
        {
            return LcAnScriptGUI.Instance().MoveItem(true, item, parent, index);
        }


        bool ISavedItemElement<SavedItem>.InsertItem(Autodesk.Pelvotor.Api.GroupItem parent, int index, SavedItem item)
        {
            // Insertion is not supported here and is refused for every input.
            return (false);
        }




        SavedItem ISavedItemElement<SavedItem>.GetItem(LcUInt32Vector path)
        {
            // The path is resolved as child indices under the script root folder; a null path or a
            // missing root gives null.
            if (path != null)
            {
                FolderItem folder = LcAnScriptGUI.Instance().GetRootFolder();
                if (folder != null)
                {
                    return LcOpGroupItem.GetChild(folder, path);
                }
            }

            return null;
        }


        SavedItem ISavedItemElement<SavedItem>.Copy(SavedItem from)
        {
            // A null source gives null; otherwise the item makes its own copy.
            if (from != null)
            {
                return from.CreateCopy();
            }

            return null;
        }



    }
}
