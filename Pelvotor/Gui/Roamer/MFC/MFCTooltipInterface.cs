/*
 * Shows tooltip text on the nearest dock window enclosing a control, and remembers that window so
 * the next trigger or clear hides its tip first.
 */
namespace Autodesk.Pelvotor.Gui.Roamer.MFC
{
   using System.Windows.Forms;
   using System.Drawing;                          

   using Autodesk.Pelvotor.Gui.Interface;
   using Autodesk.Pelvotor.OdViewDll;
   using Autodesk.Pelvotor.Gui.ToolkitWrappers;

   public class MFCTooltipInterface: ITooltipCB
   {
      NWDockWindow m_last_tipwnd = null;

      public void Trigger(string text, Control owner)
      {
         Clear();
         
         NWDockWindow tip_owner = null;
         // Climbs the parent chain until a dock window is found; if it runs out of parents, it
         // returns and shows nothing.
         while (tip_owner == null)
         {
            if (owner == null)
            {
               return;
            }
            tip_owner = owner as NWDockWindow;
            owner = owner.Parent;
         }

         // Centre the tooltip below the cursor
         Point location = Cursor.Position;
         // Adds half the cursor height, so a 32-pixel cursor drops the tip 16 pixels below the
         // pointer.
         location.Y += Cursor.Current.Size.Height / 2;

         tip_owner.ShowTooltip(text, location);
         m_last_tipwnd = tip_owner;
      }

      public void Clear()
      {
         if (m_last_tipwnd != null)
         {
            m_last_tipwnd.HideTooltip();
            m_last_tipwnd = null;
         }
      }
   }
}
