using System;
using System.Drawing;

using System.Windows.Forms;

using PelvoTor.Gui;
using PelvoTor.Gui.Command;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.ToolkitWrappers;

using PelvoTor.OdViewDll;

namespace PelvoTor.RoamerGUI
{
    /// <summary>
    /// Viewer control that takes part in the help system. Help goes first to the active command
    /// bar, then to the override handlers, then to NWHelp.
    /// </summary>
    [System.CLSCompliant(false)]
    public class NWRoamerView : PelvoTor.controls.Viewer, IHelp
    {
        private string    helpFile;
        private int       helpID;

        private OverrideHelpHandler overrideHelpHandler;
      
        /// <summary>
        /// The docking window that hosts this view, set from outside through DockingParent.
        /// </summary>
        private IViewer   m_parent_dockwnd;

        #region IHelp Members

        public event OverrideHelpHandler OverrideHelpEvent
        {
            add 
            {
                overrideHelpHandler += value; 
            }

            remove
            {
                overrideHelpHandler -= value;
            }
        }

        #endregion

        protected override Size DefaultSize
        {
            get { return new Size(200, 200); }
        }


        public NWRoamerView()
            : base()
        {
        }

        /// <summary>
        /// Re-exposes the base Document with new.
        /// </summary>
        public new PelvoTor.controls.Document Document
        {
            get { return base.Document; }
            set { base.Document = value; }
        }

        public IViewer DockingParent
        {
            get { return m_parent_dockwnd; }
            set { m_parent_dockwnd = value; }
        }

        protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
        {
            ShowHelp();
        }

        #region IHelp Members

        public string HelpFile
        {
            get 
            {
                string f = helpFile;
                // A null or empty file falls back to NWHelp.DefaultHelpFile.
                if (string.IsNullOrEmpty(f))
                {
                    f = NWHelp.DefaultHelpFile;
                }
                return f;
            }
            set
            {
                helpFile = value;
            }
        }

        public int HelpID
        {
            get 
            {
                int id = helpID;
                // Zero means unset and maps to the fixed topic 131200.
                if (id == 0)
                {
                    id = 131200;
                }
                return id;
            }
            set
            {
                helpID = value;
            }
        }

        public void ShowHelp()
        {
           // If the active command bar handles the request, the override handlers and the default
           // help are both skipped.
           if (NWCommandContainer.ActiveCommandBar != null)
           {
               if (NWCommandContainer.ActiveCommandBar.RequestHelp())
                   return;
            }
            OverrideHelpArgs args = new OverrideHelpArgs();
            if ( overrideHelpHandler != null )
                overrideHelpHandler(this, args);

            // The default help is shown only when no override handler set Handled.
            if (!args.Handled)
                NWHelp.ShowHelp(this);
        }
     
        #endregion

    }

}
