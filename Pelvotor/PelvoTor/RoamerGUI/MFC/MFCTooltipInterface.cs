using System.Windows.Forms;

using PelvoTor.Gui.ToolkitWrappers;
using PelvoTor.OdViewDll;

namespace PelvoTor.RoamerGUI.MFC
{
    /// <summary>
    /// Shows tooltips through the nearest NWDockWindow above the owner control and keeps that
    /// window so it can hide the tooltip again.
    /// </summary>
    public class MFCTooltipInterface : ITooltipCB 
    {
        NWDockWindow m_last_tipwnd;
    
        #region ITooltipCB Members

        public void Trigger(string text, Control owner)
        {
            // The previous tooltip is hidden first, so at most one is shown at a time.
            Clear();

            NWDockWindow tipwnd = null;
          
            // Walks up the Parent chain, starting with the owner itself. If no NWDockWindow is
            // found, the method returns with nothing shown.
            while( tipwnd == null )
            {
                if (owner == null)
                {
                    return; //not our tooltip
                }
                tipwnd = owner as NWDockWindow;

                //To find the docking window start with the dockpanel, then the winform control and keep moving up.
                owner = owner.Parent;
            }

            // Screen coordinates of the cursor.
            System.Drawing.Point position = System.Windows.Forms.Cursor.Position;

            //move the position half the height of the cursor down, to align with the bottom edge of the cursor.
            position.Y += System.Windows.Forms.Cursor.Current.Size.Height / 2;

            tipwnd.ShowTooltip(text , position);

            m_last_tipwnd = tipwnd;
        }

        public void Clear()
        {
            if (m_last_tipwnd != null )
            {
                m_last_tipwnd.HideTooltip();
                m_last_tipwnd = null;
            }
        }

        #endregion
    }

}
