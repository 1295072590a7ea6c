using System;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument for an event triggered by a change to the collection of NWTabPages
   /// in a NWTabControl.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />

   public class TabPageArgs : EventArgs
   {
      #region Types

      /// <summary>
      /// Defines the various types of activities that may occur to a NWTabcontrol..
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Enum constant for a Tabpage being inserted
         /// </summary>
         
         Insert,
         
         /// <summary>
         /// Enum constant for a Tabpage being removed
         /// </summary>
         
         Remove,
         
         /// <summary>
         /// Enum constant for Showing a Tabpage
         /// </summary>
         
         Show,
         
         /// <summary>
         /// Enum constant for hiding a Tabpage
         /// </summary>
         
         Hide,
         
         /// <summary>
         /// Enum constant for Activating a Tabpage
         /// </summary>
         
         Activate,
         
         /// <summary>
         /// Enum constant for changing the alignment of the TabControl.
         /// </summary>
         
         AlignTabs
      };

      #endregion

      #region Fields

      /// <summary>
      /// Causative event
      /// </summary>

      private EventType m_type;

      /// <summary>
      /// Affected Tabpage
      /// </summary>

      private NWTabPage m_affected_page;

      /// <summary>
      /// Index of tabpage in collection.
      /// </summary>

      private int m_index;

      #endregion

      #region Constructors

      /// <summary>
      /// Class Explicit Constructor.
      /// </summary>
      ///
      /// <param name="eventType">    Type of the event. </param>
      /// <param name="page">      The page. </param>
      /// <param name="index"> The index of the page. </param>

      public TabPageArgs(EventType eventType, NWTabPage page, int index)
      {
         // For AlignTabs no single page is affected, so the page may be null and the index
         // meaningless.
         Type = eventType;
         // The page is held by reference, not copied.
         AffectedPage = page;
         // Index is the page's position in the tab collection; it is not validated against the
         // collection size.
         Index = index;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets or sets the type of the event.
      /// </summary>
      ///
      /// <value>  The type. </value>

      public EventType Type
      {
         get { return m_type; }

         set { m_type = value; }
      }

      /// <summary>
      /// Gets or sets the affected page.
      /// </summary>
      ///
      /// <value>  The affected page. </value>
      ///

      public NWTabPage AffectedPage
      {
         get { return m_affected_page; }

         set { m_affected_page = value; }
      }

      /// <summary>
      /// Gets or sets the index.
      /// </summary>
      ///
      /// <value>  The index. </value>

      public int Index
      {
         get { return m_index; }

         // Writable; no range check is applied.
         set { m_index = value; }
      }

      #endregion
   };
}
