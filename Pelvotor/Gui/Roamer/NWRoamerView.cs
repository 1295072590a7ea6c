/*
 * View control that hosts the document view and answers help requests for it. A request goes first
 * to the active legacy command bar, then to any OverrideHelpEvent subscribers. Only when neither
 * handles it does NWHelp.ShowHelp get this view. HelpFile and HelpID report defaults while unset,
 * and the string-typed IHelp.HelpID maps onto the integer one.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;

using Autodesk.Pelvotor.OdViewDll;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    [System.CLSCompliant(false)]
    public class NWRoamerView : Autodesk.Pelvotor.Api.Controls.ViewControl, IHelp
    {
        /// <summary>
        /// Null or empty means HelpFile reports NWHelp.DefaultHelpFile.
        /// </summary>
        private string    helpFile;
        /// <summary>
        /// Zero means unset; HelpID then reports 131200.
        /// </summary>
        private int       helpID;

        private OverrideHelpHandler overrideHelpHandler;
      
        /// <summary>
        /// Only stored and returned through DockingParent; nothing in this class reads it.
        /// </summary>
        private IViewer   m_parent_dockwnd;

        #region IHelp Members

        /// <summary>
        /// Explicit accessors route subscriptions into the private delegate that ShowHelp invokes.
        /// </summary>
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
        /// Hides the base member named Document and exposes the base DocumentControl under that
        /// name.
        /// </summary>
        public new Autodesk.Pelvotor.Api.Controls.DocumentControl Document
        {
            get { return base.DocumentControl; }
            set { base.DocumentControl = value; }
        }

        public IViewer DockingParent
        {
            get { return m_parent_dockwnd; }
            set { m_parent_dockwnd = value; }
        }

        /// <summary>
        /// The event args are ignored and the base handler is not called, so every help request
        /// goes through ShowHelp.
        /// </summary>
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
           if (Autodesk.Pelvotor.Gui.LegacyToolbars.LegacyCommandContainer.ActiveCommandBar != null)
           {
               if (Autodesk.Pelvotor.Gui.LegacyToolbars.LegacyCommandContainer.ActiveCommandBar.RequestHelp())
                   return;
            }
            // A subscriber that sets Handled on these args stops the NWHelp call below.
            OverrideHelpArgs args = new OverrideHelpArgs();
            if ( overrideHelpHandler != null )
                overrideHelpHandler(this, args);

            if (!args.Handled)
                NWHelp.ShowHelp(this);
        }

        // The newer IHelp names help topics by string and asks the view for help at a point.
        string IHelp.HelpID
        {
            get { return HelpID.ToString(System.Globalization.CultureInfo.InvariantCulture); }
            // Text that is not an integer stores 0, which the getter reports as 131200; for
            // example, "abc" reads back as "131200".
            set { int id; HelpID = int.TryParse(value, out id) ? id : 0; }
        }

        /// <summary>
        /// Always false here, so callers must fall back to the general ShowHelp path.
        /// </summary>
        public bool TryShowHelpForHighlight()
        {
            return false;
        }

        public bool TryShowHelpAtScreenPoint(Point screenPos)
        {
            return false;
        }
     
        #endregion

    }

}
