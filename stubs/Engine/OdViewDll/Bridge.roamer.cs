// Engine stand-in: Autodesk.Pelvotor.OdViewDll.Bridge, the bridge from the managed main window to the
// native viewer application (its commands and their state, the frame's life, message boxes, the
// document state). No part holds it; called members only. There is no native frame here: the file,
// select, unhide and reset commands act on the stand-in main document, others do nothing; command
// states stay as they are, the frame may always close, and the document state is the main document's. (The older code names the same class PelvoTor.OdViewDll.Bridge.)
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class Bridge
    {
        /// <summary>The native command ids the managed commands are routed to.</summary>
        public enum ECmdId
        {
            eAP_TOOL, eATT_APPLY, eATT_HELP, eATT_HIDEUNSELECTED, eATT_RESET, eATT_RESETALL,
            eEDIT_BACKGROUND, eEDIT_DELETE, eEDIT_FILETRANSFORMSCREEN, eEDIT_LIGHTING, eEDIT_OVERRIDE_TRANSFORM,
            eEDIT_OVERRIDE_TRANSPARENCY, eEDIT_REDO, eEDIT_RESETALLMOVED, eEDIT_RESETMOVED, eEDIT_SELECTALL,
            eEDIT_SELECTCLASSNAME, eEDIT_SELECTINSTANCES, eEDIT_SELECTINVERT, eEDIT_SELECTNONE,
            eEDIT_SELECTUSERTYPENAME, eEDIT_SORT, eEDIT_UNDO, eFILE_APPEND, eFILE_MERGE, eFILE_OPEN_URL,
            eFILE_PRINT, eFILE_PRINT_PREVIEW, eFILE_PRINT_SETUP, eFILE_PUBLISH, eFILE_REFRESH, eFILE_SAVE,
            eFILE_SAVE_AS, eFILE_SEND_MAIL, eLOOK_FROM_BACK, eLOOK_FROM_BOTTOM, eLOOK_FROM_FRONT, eLOOK_FROM_LEFT,
            eLOOK_FROM_RIGHT, eLOOK_FROM_TOP, eMN_HELP_LICENSES, eMODE_SELECT, eMODE_SELECTBOX, eOM_ALIGN_X,
            eOM_ALIGN_Y, eOM_ALIGN_Z, eOM_AUTO_CROUCH, eOM_COLLISION, eOM_FIND_FIRST, eOM_FIND_NEXT, eOM_FOCUSCAM,
            eOM_FORCE, eOM_GRAVITY, eOM_HIDE, eOM_HOLDOBJECTCAM, eOM_HYPERLINKLIST, eOM_LIGHT_FULL, eOM_LIGHT_HEAD,
            eOM_LIGHT_NO, eOM_LIGHT_USER, eOM_MODE_EXAMINE, eOM_MODE_FLY, eOM_MODE_ORBIT, eOM_MODE_PAN,
            eOM_MODE_SWIVEL, eOM_MODE_TURNTABLE, eOM_MODE_WALK, eOM_MODE_ZOOM, eOM_MODE_ZOOM_BOX,
            eOM_PRIMITIVE_LINES, eOM_PRIMITIVE_POINTS, eOM_PRIMITIVE_SNAP_POINTS, eOM_PRIMITIVE_TEXT,
            eOM_PRIMITIVE_TRIANGLES, eOM_PROJECTION_ORTH, eOM_PROJECTION_PERSP, eOM_RENDER_FULL, eOM_RENDER_HLINE,
            eOM_RENDER_SHADED, eOM_RENDER_WIRE, eOM_RESET_HYPERLINKS, eOM_RESET_HYPERLINKS_ALL, eOM_SELECTION_ADD,
            eOM_SELECTION_ADD_IMPLICIT, eOM_SET_UP, eOM_SMARTTAGS_VISIBLE, eOM_STRAIGHTEN, eOM_THIRD_PERSON,
            eOM_UNFORCE, eOM_UNHIDE, eOM_VIEW_ALL, eOM_VIEW_OPTIONS, eOM_VP_EDIT, eOM_VP_ORG_NEW,
            eOM_VP_ORG_NEW_FOLDER, eSET_UP_MINUS_X, eSET_UP_MINUS_Y, eSET_UP_MINUS_Z, eSET_UP_PLUS_X,
            eSET_UP_PLUS_Y, eSET_UP_PLUS_Z, eSP_BENCH, eSP_SYSTEMINFO, eSP_TIME_ANIM, eVIEW_SCENE_STATS,
            eVIEW_SELECTED, eVIEW_STEREO, eVIEW_STEREO_OPTIONS,
            OM_STATS_FRAME_AVG, OM_STATS_MEM_ALLOC_CALC, OM_STATS_MEM_ALLOC_GRAPH, OM_STATS_MEM_USAGE_CALC,
            OM_STATS_MEM_USAGE_GRAPH, OM_STATS_RATE_AVG, OM_STATS_RATE_GRAPH, OM_STATS_TIME_AVG,
            OM_STATS_TIME_GRAPH,
            OM_SECTION_ALIGN, OM_SECTION_BACK, OM_SECTION_BOTTOM, OM_SECTION_DELETE, OM_SECTION_DROPDOWN,
            OM_SECTION_EDIT, OM_SECTION_ENABLE, OM_SECTION_FRONT, OM_SECTION_LEFT, OM_SECTION_LINK_PLANES,
            OM_SECTION_RIGHT, OM_SECTION_SET_RANGE, OM_SECTION_SLIDER, OM_SECTION_STEP, OM_SECTION_TOP,
            NWCMD_ID_RENUMBER_IDS, NWCMD_ID_RENUMBER_TAG_IDS, NWCMD_MSG_ADD_COMMENT, NWCMD_MSG_DELETE_COMMENT,
            NWCMD_MSG_EDIT_COMMENT, NWCMD_OM_COLLAB_DRIVE, NWCMD_OM_COLLAB_REFRESH, NWCMD_OM_COLLAB_START,
            NWCMD_OM_HYPERLINKS_EDIT, NWCMD_OM_MEASURE_ACCUM_PT, NWCMD_OM_MEASURE_ANGLE, NWCMD_OM_MEASURE_AREA,
            NWCMD_OM_MEASURE_NAV, NWCMD_OM_MEASURE_PT_STRING, NWCMD_OM_MEASURE_PT_TO_MANY_PT,
            NWCMD_OM_MEASURE_PT_TO_PT, NWCMD_OM_MEASURE_TRANSFORM, NWCMD_OM_TRACKBACK, NWCMD_REDLINE_CLOUD,
            NWCMD_REDLINE_ELLIPSE, NWCMD_REDLINE_ERASE, NWCMD_REDLINE_LINE, NWCMD_REDLINE_LINE_STRING,
            NWCMD_REDLINE_PEN, NWCMD_REDLINE_TAG, NWCMD_REDLINE_TEXT, NWCMD_REVIEW_LINKS_ADDLINKS,
            NWCMD_TAGS_MNU_CURRENT, NWCMD_TAGS_MNU_FIND, NWCMD_TAGS_MNU_FIND_FIRST, NWCMD_TAGS_MNU_FIND_LAST,
            NWCMD_TAGS_MNU_NEXT, NWCMD_TAGS_MNU_PREV,
            SAVEMESSAGE, appAbout, appHelp, ecmdFileAppend, ecmdFileCloseAll, ecmdFileMergeLast, eID_CMD_ZOOM_EXTENTS,
            // The main window's commands that have no handler of their own: the window's DoCmd
            // parses their ids, which name the native commands they run.
            RoamerGUI_FILE_OPEN, RoamerGUI_FILE_SAVE = eFILE_SAVE, RoamerGUI_FILE_SAVE_AS = eFILE_SAVE_AS,
            RoamerGUI_FILE_APPEND = ecmdFileAppend, RoamerGUI_FILE_MERGE = ecmdFileMergeLast,
            RoamerGUI_EDIT_SELECT_ALL = eEDIT_SELECTALL, RoamerGUI_EDIT_SELECT_NONE = eEDIT_SELECTNONE,
            RoamerGUI_EDIT_SELECT_INVERT = eEDIT_SELECTINVERT, RoamerGUI_EDIT_UNHIDE = eOM_UNHIDE,
            RoamerGUI_EDIT_RESET_ALL_COLOURS = eATT_RESETALL, RoamerGUI_OM_VIEW_ALL = eOM_VIEW_ALL,
            // The navigation mode commands (no handler of their own): the main window's DoCmd parses
            // their ids, which name the native modes they run.
            RoamerGUI_OM_MODE_EXAMINE = eOM_MODE_EXAMINE, RoamerGUI_OM_MODE_FLY = eOM_MODE_FLY, RoamerGUI_OM_MODE_ORBIT = eOM_MODE_ORBIT,
            RoamerGUI_OM_MODE_TURNTABLE = eOM_MODE_TURNTABLE, RoamerGUI_OM_MODE_WALK = eOM_MODE_WALK,
        }

        public enum EMsgBoxResult { None, Ok, Cancel, Abort, Retry, Ignore, Yes, No, Timeout }
        public enum EMsgBoxButtons { Ok, OkCancel, AbortRetryIgnore, YesNoCancel, YesNo, RetryCancel }
        public enum EMsgBoxIcon { Information, Warning, Error, Query }

        /// <summary>Set while the frame is closing.</summary>
        public static bool Closing { get; set; }

        /// <summary>Shows the tooltips of the native bars; set by the main window.</summary>
        public static ITooltipCB TooltipHandler { get; set; }

        /// <summary>
        /// Runs a native command on the main document: open, append, merge (the files asked for in a
        /// file dialog), save, save as, close; select all, none, invert; unhide and reset the colours
        /// of every item; view all (the models framed); the navigation modes (Bridge.navigation.cs).
        /// Other commands do nothing here.
        /// </summary>
        public static void DoCmd(ECmdId id)
        {
            DoNavigationModeCmd(id);
            Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
            Selection selection = document.CurrentSelection;
            string[] files;
            string name = document.FileName;
            switch (id)
            {
                case ECmdId.RoamerGUI_FILE_OPEN:
                    if ((files = PromptForOpenFiles()) != null)
                        OpenFiles(string.Join(";", files));
                    break;
                case ECmdId.ecmdFileAppend:
                    if ((files = PromptForOpenFiles()) != null && document.TryAppendFiles(files))
                        AddRecentFiles(files);
                    break;
                case ECmdId.ecmdFileMergeLast:
                    if ((files = PromptForOpenFiles()) != null && document.TryMergeFiles(files))
                        AddRecentFiles(files);
                    break;
                case ECmdId.eFILE_SAVE:
                case ECmdId.eFILE_SAVE_AS:
                    if ((id == ECmdId.eFILE_SAVE && !string.IsNullOrEmpty(name)) || PromptForSaveFilename(ref name, id == ECmdId.eFILE_SAVE_AS, IntPtr.Zero))
                    {
                        document.SaveFile(name, DocumentFileVersion.LatestVersion);
                        AddRecentFiles(new[] { name });
                    }
                    break;
                case ECmdId.ecmdFileCloseAll:
                    document.Clear();
                    break;
                case ECmdId.eEDIT_SELECTALL:
                    selection.CopyFrom(document.Models.RootItemDescendantsAndSelf);
                    break;
                case ECmdId.eEDIT_SELECTNONE:
                    selection.Clear();
                    break;
                case ECmdId.eEDIT_SELECTINVERT:
                    ModelItemCollection selected = selection.SelectedItems;
                    selection.CopyFrom(document.Models.RootItemDescendantsAndSelf.Where(item => !selected.Contains(item)).ToList());
                    break;
                case ECmdId.eOM_UNHIDE:
                    document.Models.SetHidden(document.Models.RootItemDescendantsAndSelf.ToList(), false);
                    break;
                case ECmdId.eATT_RESETALL:
                    document.Models.ResetAllPermanentMaterials();
                    break;
                case ECmdId.eOM_VIEW_ALL:
                    Autodesk.Pelvotor.Api.Interop.LcRmAutoCAM.OnZoomAll();
                    break;
            }
        }

        // The files chosen in a file dialog, as the native program asks for them; null when cancelled.
        private static string[] PromptForOpenFiles()
        {
            using (var dialog = new OpenFileDialog { Multiselect = true, CheckFileExists = true })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames : null;
            }
        }

        // Opened and saved files go to the recent files, as the native program adds them.
        private static void AddRecentFiles(IEnumerable<string> files)
        {
            if (Autodesk.Pelvotor.Gui.Command.MRUList.Instance == null)
                return;
            foreach (string file in files)
                Autodesk.Pelvotor.Gui.Command.MRUList.Instance.Add(file);
        }

        /// <summary>Updates a command's state from its native command: there is none, so the state stays.</summary>
        public static void DoUpdateCmdUI(ECmdId id, IToolbarCommand command)
        {
        }

        public static void DoUpdateCmdUI(ECmdId id, IBaseCommand command)
        {
        }

        /// <summary>The frame may close: the stand-in keeps no unsaved native work.</summary>
        public static bool CanCloseFrame()
        {
            return true;
        }

        /// <summary>The document state of the main document.</summary>
        public static PelvoTor.clr.LcOwDocument GetRoamerState()
        {
            return Autodesk.Pelvotor.Api.Application.MainDocument.State;
        }

        public static EMsgBoxResult MessageBox(string msg, EMsgBoxButtons buttons, EMsgBoxIcon icon)
        {
            return EMsgBoxResult.None;
        }

        public static bool GetSplashImage(ref Bitmap splash)
        {
            return false;
        }

        public static bool IsSplashScreenDisplayed()
        {
            return false;
        }

        public static bool IsInAppEnableWindowCode()
        {
            return false;
        }

        public static bool PreTranslateMsg(ref Message m)
        {
            return false;
        }

        public static void MainWindowResize(object sender, EventArgs e)
        {
        }

        public static void OnActivateApp(bool active)
        {
        }

        public static void OnMainWindowEnable(bool enable)
        {
        }

        public static void DoIdleUpdate()
        {
        }

        public static void DoKernelUpdate()
        {
        }

        public static void SetContextHelpMode(bool on)
        {
        }

        /// <summary>Opens the files (';'- or '|'-separated): the first becomes the document, the others are appended.</summary>
        public static bool OpenFiles(string files)
        {
            string[] names = files.Split(new[] { ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
            Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
            if (names.Length == 0 || !document.TryOpenFile(names[0]) || !document.TryAppendFiles(names.Skip(1)))
                return false;
            AddRecentFiles(names);
            return true;
        }

        public static void DisplayCIPDialog()
        {
        }

        public static void Print(string printer, string driver, string port)
        {
        }

        public static void RunBenchmark(string output)
        {
        }

        public static bool IsAutomated()
        {
            return false;
        }

        public static void DisableProgressWhenAutomated()
        {
        }

        public static void EnableProgressWhenAutomated()
        {
        }

        /// <summary>Asks for a file name to save to in a file dialog; false when cancelled.</summary>
        public static bool PromptForSaveFilename(ref string filename, bool saveAs, IntPtr owner)
        {
            using (var dialog = new SaveFileDialog { FileName = filename, OverwritePrompt = true })
            {
                if (dialog.ShowDialog(Control.FromHandle(owner)) != DialogResult.OK)
                    return false;
                filename = dialog.FileName;
                return true;
            }
        }
    }
}
