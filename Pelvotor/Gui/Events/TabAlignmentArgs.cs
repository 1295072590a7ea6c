using System;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines event argument for a NWTabControl change in alignment event.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />
   ///
   /// <remarks>
   /// Used by some of the UI elements
   /// </remarks>

   public class TabAlignmentArgs : EventArgs
   {
      /// <summary>
      /// Current alignment.
      /// </summary>

      private DockPosition m_alignment;

      /// <summary>
      /// Constructor for use by the Control tab alignment change event.
      /// </summary>
      ///
      /// <param name="alignTabs"> The dock position. </param>

      public TabAlignmentArgs(DockPosition alignTabs)
      {
         // Tab alignment reuses DockPosition rather than a dedicated enumeration.
         Alignment = alignTabs;
      }

      /// <summary>
      /// Read/write access to the alignment.
      /// </summary>
      ///
      /// <value>  The alignment. </value>

      public DockPosition Alignment
      {
         get { return m_alignment; }
         // Writable; any DockPosition value is accepted.
         set { m_alignment = value; }
      }
   }
}
