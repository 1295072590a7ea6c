using System;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Gui.Interface;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;

namespace Autodesk.Pelvotor.Gui.Common
{
    using PelvoTor.clr;
    /// <summary>
    /// This is the base class for all controls on our code-base that require access to
    /// a view window.
    ///
    /// It serves solely as a wrapper around the ViewControl type in the API so that we
    /// can add functionality that we wish.  For instance, the default
    /// control size, which is too large;
    /// </summary>
    [System.CLSCompliant(false)]
    public class NWViewer : ViewControl, IHelp
    {
        /// <summary>
        /// Constructor, enables dragging of the current selection.
        /// </summary>
        public NWViewer()
        {
            // Lets the user drag the current selection out of the view.
            AllowCurrentSelectionDrag = true;
        }
        /// <summary>
        /// Returns the default size for the control at design/instantiation time
        /// </summary>
        protected override System.Drawing.Size DefaultSize
        {
            // Used when no size is given, in place of the larger size the base control would pick.
            get { return new System.Drawing.Size(200, 200); }
        }

        /// <summary>
        /// The document control associated with the control.  Use with care since
        /// making this null has other effects elsewhere.
        /// </summary>
        new public DocumentControl DocumentControl
        {
            get { return base.DocumentControl; }
            set { base.DocumentControl = value; }
        }


        /// <summary>
        /// If this control is part of a split viewing/docking window, this function
        /// will allow us to get at the split/docking/tab window for updating after
        /// things like drags and drops of the window.
        /// </summary>
        public Autodesk.Pelvotor.Gui.Roamer.SplitViewer DockingParent
        {
            get { return m_parent_dockwnd; }
            set { m_parent_dockwnd = value; }
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            if (NWHelp.IgnoreHelpRequest)
                return;

            // Help opens only when no modifier key is held.
            if (ModifierKeys == Keys.None)
            {
                ShowHelp();
            }
        }

        #region IHelp
        /// <summary>
        /// Optional help file.  Otherwise the default help file is used.
        /// </summary>
        public string HelpFile
        {
            get
            {
                string id = m_help_file;
                if (String.IsNullOrEmpty(id))
                    id = NWHelp.DefaultHelpFile;

                return id;
            }
            set { m_help_file = value; }
        }
        /// <summary>
        /// Default is to use "dlg_SCENE_VIEW", but a string ID can be overridden
        /// for windows particular to one of the applications where the default help
        /// needs to be changed.
        /// </summary>
        public string HelpID
        {
            get
            {
                string id = m_help_id;
                if (String.IsNullOrEmpty(id))
                    id = "dlg_SCENE_VIEW";

                return id;
            }
            set
            {
                m_help_id = value;
            }
        }

        /// <summary>
        /// Invoke HTML help.  Allows the override mechanism to fire first.  This
        /// function is chained from other functions here.  Note: if you use with the
        /// override handler, your app is responsible for the tree and/or keystroke
        /// mechanisms needed to get the context sensitive help working.
        /// </summary>
        public void ShowHelp()
        {

            // An open context menu gets the first chance to show its own help, then
            // OverrideHelpEvent handlers, then the default help.
            IPopupMenu context_menu = CommandManager.CurrentContextMenu;
            if (context_menu != null)
            {
                if (context_menu.ShowContextMenuHelp())
                    return;
            }

            OverrideHelpArgs ogui_override = new OverrideHelpArgs();
            if (OverrideHelpEvent != null)
                OverrideHelpEvent(this, ogui_override);

            // The default help runs only if no handler set Handled.
            if (!ogui_override.Handled)
                NWHelp.ShowHelp(this);
        }

        /// <summary>
        /// Allow clients to override help
        /// </summary>
        public event OverrideHelpHandler OverrideHelpEvent;

        #endregion

        /// <summary>
        /// Check if there is a highlighted item and if so, open help specific
        /// for that part of the tree if that is available in the main help file.
        /// </summary>
        /// <returns></returns>
        public bool TryShowHelpForHighlight()
        {
            string help_id;
            // Shows the highlight's help in this control's help file, or in the default file when
            // none is set.
            if (!View.Viewer.GetHelpIdForHighlight(out help_id))
                return false;
            NWHelp.ShowHelp(HelpFile, help_id);
            return true;
        }

        public bool TryShowHelpAtScreenPoint(System.Drawing.Point screenPos)
        {
            // Only an LcOwViewer can look up help at a screen point; any other viewer returns
            // false.
            LcOwViewer viewer = View.Viewer as LcOwViewer;
            if (viewer == null)
                return false;

            string helpId;
            if (!viewer.GetHelpIdAtScreenPoint(screenPos.X, screenPos.Y, out helpId))
                return false;
            NWHelp.ShowHelp(HelpFile, helpId);
            return true;
        }

        Autodesk.Pelvotor.Gui.Roamer.SplitViewer m_parent_dockwnd;
        string m_help_file;
        string m_help_id;

    }
}
