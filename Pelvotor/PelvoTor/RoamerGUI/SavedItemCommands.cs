/*
 * Fills two menus, saved viewpoints and saved selection sets, with one dynamic item per saved item
 * of the matching type in the first edit document, and applies the chosen item when clicked. Each
 * menu has a refresh flag: its CmdUI handler clears the dynamic items and sets the flag, and the
 * next popup rebuilds the items and clears the flag. Each item carries a SavedItemData holding its
 * type and child index. On activation the item is looked up again by that index and checked before
 * use.
 */
using PelvoTor.clr;

using PelvoTor.Gui.Interface;

namespace PelvoTor.RoamerGUI
{
    public class SavedItemCommands : PelvoTor.Gui.Command.NWCommandHandler
    {
        /// <summary>
        /// True after the viewpoint items were cleared and before the next rebuild. It starts
        /// false, so a popup before the first CmdUI pass builds nothing.
        /// </summary>
        bool m_refresh_viewpoints;
        bool m_refresh_selectionsets;

        public void RoamerGUI_SavedViewpointsMenu_OnPopup( ICommand cmd )
        {
            if (m_refresh_viewpoints)
            {
                BuildDynamicMenu( LcOpSavedItemTypes.Type.LC_VIEWPOINT, cmd );
                m_refresh_viewpoints = false;
            }
        }

        /// <summary>
        /// Runs only while the flag is false, so repeated CmdUI calls clear the items once until
        /// the next popup rebuilds them.
        /// </summary>
        public void RoamerGUI_SavedViewpointsMenu_OnCmdUI(ICommand cmd)
        {
            if (!m_refresh_viewpoints)
            {
                // Precondition: the command passed in is an IMenu.
                IMenu menu = cmd as IMenu;
                menu.ClearDynamicItems();
                m_refresh_viewpoints = true;
            }
        }

        public void RoamerGUI_SelectSelectionSetsMenu_OnPopup( ICommand cmd)
        {
            if (m_refresh_selectionsets)
            {
                BuildDynamicMenu( LcOpSavedItemTypes.Type.LC_SELECTIONSET, cmd); 
                m_refresh_selectionsets = false;
            }
        }

        public void RoamerGUI_SelectSelectionSetsMenu_OnCmdUI( ICommand command)
        {
            if (!m_refresh_selectionsets)
            {
                IMenu menu = command as IMenu;
                menu.ClearDynamicItems();
                m_refresh_selectionsets = true;
            }
        }
 

        public void BuildDynamicMenu(LcOpSavedItemTypes.Type type, ICommand cmd)
        {
            // Always works on the edit document at index 0.
            LcOwApplication app = LcOwApplication.Application();
            LcOwDocument doc = app.EditDocuments().ItemAt(0);

            IMenu cmdMenu = cmd as IMenu;

            // Cleared here as well, so a direct call replaces the items rather than appending to
            // them.
            cmdMenu.ClearDynamicItems();

            LcOpFolderItem collection;
            // Every item in the menu gets this HelpID. None survives only in the default case,
            // which returns before it is used.
            HelpMFCIds ids = HelpMFCIds.None; 

            switch (type)
            {
                case LcOpSavedItemTypes.Type.LC_SELECTIONSET:
                {
                    LcOpSelectionSetsElement selset = LcOpSelectionSetsElement.Get(doc);
                    // With no selection-sets element the menu stays empty, because it was already
                    // cleared above.
                    if (null== selset)
                    {
                        return;
                    }
                    collection = selset.Get();
                    ids = HelpMFCIds.HID_OM_SHOW_SELECTION_SET;
                }
                break;

                case LcOpSavedItemTypes.Type.LC_VIEWPOINT:
                {
                    LcOpSavedViewsElement saved_views_elem = LcOpSavedViewsElement.Get(doc);
                    if (null== saved_views_elem)
                    {
                        return;
                    }
                    collection = saved_views_elem.Get();
                    ids = HelpMFCIds.HID_OM_VP_1;
                }
                break;

                default:
                {
                    return;
                }
            }
   
            int collectionCount = collection.GetNumChildren();
            // At most the first 20 children are scanned. Children of another type are skipped but
            // still use up an index, so with 25 children only indices 0 to 19 can appear.
            for (int ndx = 0; ndx < collectionCount && ndx < 20; ndx++)
            {
                LcOpSavedItem item = collection.GetChild(ndx);
                if ( (int)type == item.GetType())
                {
                    // The name embeds the child index, for example SAVEDITEM_LC_VIEWPOINT_3, which
                    // keeps it unique within the menu.
                    string command_name = "SAVEDITEM_"+ type.ToString() + "_" + ndx.ToString();

                    ICommand command = cmdMenu.AddDynamicItem(command_name);

                    command.Text = item.GetName();

                    // The index is kept rather than the item, so activation resolves it again
                    // against the current collection.
                    SavedItemData data = new SavedItemData();
                    data.m_ndx  = ndx;
                    data.m_type = type;
                    command.Data   = data;
                    command.Activated += SavedItemCmd_Activated;
                    command.HelpID = (int)ids;
                }
            }
        }

        public void SavedItemCmd_Activated(ICommand cmd)
        {
            LcOwApplication app = LcOwApplication.Application();
            LcOwDocument doc = app.EditDocuments().ItemAt(0);

            // Expects the SavedItemData set by BuildDynamicMenu; any other Data makes this cast
            // throw InvalidCastException.
            SavedItemData data = (SavedItemData)cmd.Data;

            switch (data.m_type)
            {
                case LcOpSavedItemTypes.Type.LC_SELECTIONSET:
                {
                    LcOpSelectionSetsElement selset = LcOpSelectionSetsElement.Get(doc);
                    if (null== selset)
                    {
                        return;
                    }
                    LcOpFolderItem ditem = selset.Get();

                    // The collection may have changed since the menu was built. The index is
                    // therefore bounds-checked, and the child's type is rechecked before the cast.
                    if ( data.m_ndx < 0 || data.m_ndx >= ditem.GetNumChildren())
                    {
                        return;
                    }

                    LcOpSavedItem sel_item = ditem.GetChild(data.m_ndx);
                    if ( null== sel_item)
                    {
                        return;
                    }
                    if ( (int)data.m_type != sel_item.GetType())
                    {
                        return;
                    }
                    LcOpSelectionSet sset = (LcOpSelectionSet)sel_item;
                    // The selection element is edited under an auto lock on the document, which is
                    // released when the using block ends.
                    using (LcOpAutoLock setLock = new LcOpAutoLock(LcOpSelectionElement.GetClass(), doc))
                    {
                        LcOpSelectionElement editor = LcOpSelectionElement.Edit(doc, setLock.op_LcOpLock());
                        if (null != editor)
                        {
                            // Replaces the current selection with the saved set's selection for
                            // this document.
                            editor.Set( sset.GetSelection(doc));
                        }
                    }

                    return;
                }
                
                case LcOpSavedItemTypes.Type.LC_VIEWPOINT:
                {
                    LcOpSavedViewsElement saved_views_elem = LcOpSavedViewsElement.Get(doc);
                    if (null== saved_views_elem)
                    {
                        return;
                    }
                    LcOpFolderItem ditem = saved_views_elem.Get();

                    if ( data.m_ndx < 0 || data.m_ndx >= ditem.GetNumChildren())
                    {
                        return;
                    }

                    LcOpSavedItem saved_item = ditem.GetChild(data.m_ndx);
                    if ( null== saved_item)
                    {
                        return;
                    }
                    if ( (int)data.m_type != saved_item.GetType())
                    {
                        return;
                    }
                    // Makes the saved viewpoint the document's current view.
                    doc.SetCurrentSavedView(saved_item);
                }
                break;
            }

        }
        
  
    }
}
