using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument class for messaging changes in the number of decimal places in a
   /// double valued NWSpinControl.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />
   ///
   /// <remarks>
   /// Used by the   UI Toolkit elements
   /// </remarks>

   public class DecimalPlacesArgs : EventArgs
   {
      /// <summary>
      /// Stored number of places
      /// </summary>

      private int m_num_places;

      /// <summary>
      /// Constructor for use by the decimal places change event.
      /// </summary>
      ///
      /// <param name="numPlaces"> The number of places. </param>

      public DecimalPlacesArgs(int numPlaces)
      {
         // Stored as given; a negative count is not rejected here.
         NumPlaces = numPlaces;
      }

      /// <summary>
      /// Read/write access to the number of decimal places.
      /// </summary>
      ///
      /// <value>  The number of places. </value>

      public int NumPlaces
      {
         get { return m_num_places; }
         // Writable; no range check is applied.
         set { m_num_places = value; }
      }
   }
}
