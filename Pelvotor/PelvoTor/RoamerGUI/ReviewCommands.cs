/*
 * Drives the review menus by rebuilding a hyperlink submenu from the hyperlinks of the current
 * selection. A long run of command-UI handlers passes each menu command's update to
 * Bridge.DoUpdateCmdUI with its matching command id. The hyperlink list is built in two phases
 * that share m_refresh_hyperlinks: the update handler empties the menu and raises the flag, then
 * the popup handler fills the menu and lowers the flag. Each generated item carries its URL
 * definition in Data, and the activation handler reads it back to launch the link against the
 * selection at the time of the click.
 */
using PelvoTor.Gui.Command;
using PelvoTor.Gui.Interface;
using PelvoTor.OdViewDll;
using PelvoTor.clr;

namespace PelvoTor.RoamerGUI
{
   public class ReviewCommands : NWCommandHandler
   {
      /// <summary>
      /// True once the update handler has cleared the hyperlink menu and the menu still needs
      /// filling. It starts false, so the first update pass clears the menu before any popup fills
      /// it.
      /// </summary>
      private bool m_refresh_hyperlinks;
      public void RoamerGUI_HyperlinksMenu_OnPopup(ICommand command)
      {
         // The menu is rebuilt only after an update pass has cleared it; a second popup with no
         // update in between keeps the existing items.
         if (m_refresh_hyperlinks)
         {
            IMenu menu = command as IMenu;
            menu.ClearDynamicItems();
            LcOwApplication app = LcOwApplication.Application();
            // Always works on the first document in the edit-document collection.
            LcOwDocument doc = app.EditDocuments().ItemAt(0);
            LcOaPathLink selected_path = doc.GetSelection().GetSelectedPath();
            // Returning here leaves the flag set and the menu empty, so the next popup tries
            // again, for example once something has been selected.
            if (selected_path == null)
            {
               return;
            }
            LcOaURLDefVector hyperlinks_vector = LcOpHyperlinksOverrideElement.GetHyperlinks(doc, selected_path);
            if (hyperlinks_vector == null)
            {
               return;
            }
            int size = hyperlinks_vector.Size();
            // Adds one item per definition, named by position: three hyperlinks give HYPERLINK_0,
            // HYPERLINK_1 and HYPERLINK_2, each showing the hyperlink's name as its text.
            for (int i = 0; i < size; i++)
            {
               LcOaURLDef def = hyperlinks_vector.ItemAt(i);
               string name = "HYPERLINK_" + i.ToString();
               ICommand cmd = menu.AddDynamicItem(name);
               cmd.Text = def.GetName();
               // Storing the definition in Data lets hyperlinkCmd_Activated find the URL without
               // rebuilding or searching the list.
               cmd.Data = def;
               cmd.Activated += hyperlinkCmd_Activated;
               cmd.HelpID = 108870;
            }
            // The flag is cleared only after a complete build, so later popups reuse these items
            // until the update handler runs again.
            m_refresh_hyperlinks = false;
         }
      }
      public void RoamerGUI_HyperlinksMenu_OnCmdUI(ICommand command)
      {
         // Clearing happens only when moving into the refresh state. Further update calls while
         // the flag is already set leave the menu as it is.
         if (!m_refresh_hyperlinks)
         {
            IMenu menu = command as IMenu;
            menu.ClearDynamicItems();
            m_refresh_hyperlinks = true;
         }
      }
      void hyperlinkCmd_Activated(ICommand cmd)
      {
         // The as cast gives null for any command whose Data is not a URL definition, and such
         // commands are ignored.
         LcOaURLDef def = cmd.Data as LcOaURLDef;
         if (def != null)
         {
            LcOwApplication app = LcOwApplication.Application();
            LcOwDocument doc = app.EditDocuments().ItemAt(0);
            // The selection is read again at click time rather than reused from when the menu was
            // built. Nothing runs if the selection has since been cleared.
            LcOaPathLink selected_path = doc.GetSelection().GetSelectedPath();
            if (selected_path == null)
            {
               return;
            }
            doc.Shell_Execute(def.GetURL(), selected_path);
         }
      }
      public void RoamerGUI_TagsMenu_OnPopup(ICommand command)
      {
      }
      /// <summary>
      /// This handler and every one below follow the same pattern: the command's UI state is left
      /// to Bridge.DoUpdateCmdUI for the single ECmdId that the handler passes.
      /// </summary>
      public void RoamerGUI_OM_TRACKBACK_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_TRACKBACK, command);
      }
      /// <summary>
      /// Handler names and ids do not always match word for word; REVIEW_RENUMBER_IDS maps to
      /// NWCMD_ID_RENUMBER_IDS.
      /// </summary>
      public void RoamerGUI_REVIEW_RENUMBER_IDS_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_ID_RENUMBER_IDS, command);
      }
      /// <summary>
      /// Here the ID_REVIEW prefix of the handler name maps to NWCMD_ID_RENUMBER_TAG_IDS.
      /// </summary>
      public void RoamerGUI_ID_REVIEW_RENUMBER_TAG_IDS_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_ID_RENUMBER_TAG_IDS, command);
      }
      public void RoamerGUI_MSG_ADD_COMMENT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_MSG_ADD_COMMENT, command);
      }
      public void RoamerGUI_MSG_EDIT_COMMENT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_MSG_EDIT_COMMENT, command);
      }
      public void RoamerGUI_MSG_DELETE_COMMENT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_MSG_DELETE_COMMENT, command);
      }
      /// <summary>
      /// The redline handlers that follow each pass one redline tool id, from text through erase.
      /// </summary>
      public void RoamerGUI_REDLINE_TEXT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_REDLINE_TEXT, command);
      }
      public void RoamerGUI_REDLINE_TAG_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_REDLINE_TAG, command);
      }
      public void RoamerGUI_REDLINE_PEN_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_REDLINE_PEN, command);
      }
      public void RoamerGUI_REDLINE_LINE_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_REDLINE_LINE, command);
      }
      public void RoamerGUI_REDLINE_LINE_STRING_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_REDLINE_LINE_STRING, command);
      }
      public void RoamerGUI_REDLINE_ELLIPSE_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_REDLINE_ELLIPSE, command);
      }
      public void RoamerGUI_REDLINE_CLOUD_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_REDLINE_CLOUD, command);
      }
      public void RoamerGUI_REDLINE_ERASE_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_REDLINE_ERASE, command);
      }
      /// <summary>
      /// The measure handlers that follow each pass their own NWCMD_OM_MEASURE id.
      /// </summary>
      public void RoamerGUI_OM_MEASURE_PT_TO_PT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_MEASURE_PT_TO_PT, command);
      }
      public void RoamerGUI_OM_MEASURE_PT_TO_MANY_PT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_MEASURE_PT_TO_MANY_PT, command);
      }
      public void RoamerGUI_OM_MEASURE_PT_STRING_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_MEASURE_PT_STRING, command);
      }
      public void RoamerGUI_OM_MEASURE_ACCUM_PT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_MEASURE_ACCUM_PT, command);
      }
      public void RoamerGUI_OM_MEASURE_ANGLE_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_MEASURE_ANGLE, command);
      }
      public void RoamerGUI_OM_MEASURE_AREA_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_MEASURE_AREA, command);
      }
      public void RoamerGUI_OM_MEASURE_NAV_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_MEASURE_NAV, command);
      }
      public void RoamerGUI_OM_MEASURE_TRANSFORM_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_MEASURE_TRANSFORM, command);
      }
      public void RoamerGUI_REVIEW_LINKS_ADDLINKS_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_REVIEW_LINKS_ADDLINKS, command);
      }
      public void RoamerGUI_OM_HYPERLINKS_EDIT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_HYPERLINKS_EDIT, command);
      }
      /// <summary>
      /// The tag-menu handlers that follow cover find, current, first, last, previous and next,
      /// each with its own id.
      /// </summary>
      public void RoamerGUI_TAGS_MNU_FIND_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_TAGS_MNU_FIND, command);
      }
      public void RoamerGUI_TAGS_MNU_CURRENT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_TAGS_MNU_CURRENT, command);
      }
      public void RoamerGUI_TAGS_MNU_FIND_FIRST_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_TAGS_MNU_FIND_FIRST, command);
      }
      public void RoamerGUI_TAGS_MNU_FIND_LAST_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_TAGS_MNU_FIND_LAST, command);
      }
      public void RoamerGUI_TAGS_MNU_PREV_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_TAGS_MNU_PREV, command);
      }
      public void RoamerGUI_TAGS_MNU_NEXT_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_TAGS_MNU_NEXT, command);
      }
      /// <summary>
      /// The last three handlers pass the collaboration command ids.
      /// </summary>
      public void RoamerGUI_OM_COLLAB_START_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_COLLAB_START, command);
      }
      public void RoamerGUI_OM_COLLAB_DRIVE_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_COLLAB_DRIVE, command);
      }
      public void RoamerGUI_OM_COLLAB_REFRESH_OnCmdUI(ICommand command)
      {
         Bridge.DoUpdateCmdUI(Bridge.ECmdId.NWCMD_OM_COLLAB_REFRESH, command);
      }
   }
}
