using System;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic 
{
   /// <summary>
   /// Defines a UI item suitable for placing inside the checklist control.
   /// </summary>
   ///
   /// <seealso cref="T:System.IComparable{Autodesk.Pelvotor.Gui.Logic.IListItem}" />

   public interface IListItem : IComparable<IListItem>
   {
      /// <summary>
      /// Gets or sets the item string for the UI.
      /// </summary>
      ///
      /// <value>  The item text. </value>

      string Text
      {
         // Text is for display; Data carries the associated object, and ToString returns a string
         // form of that data rather than the text.
         get;
         set;
      }

      /// <summary>
      /// Store - or read - some data
      /// </summary>
      ///
      /// <value>
      /// The data stored in the list item.
      /// </value>
      
      object Data
      {
         get;
         // Data is untyped; the item and its users must agree on the concrete type.
         set;
      }

      /// <summary>
      /// Return the data stored in the list item.
      /// </summary>
      ///
      /// <returns>
      /// A string representation of the data stored in the list item.
      /// </returns>
      
      string ToString();

      /// <summary>
      /// Gets or sets the CheckState of the item.
      /// </summary>
      ///
      /// <value>  The state of the check. </value>

      NWCheckState CheckState
      {
         get;
         // Implementations are expected to raise ItemChanged when this or the other properties
         // change.
         set;
      }

      /// <summary>
      /// Sets or reads a flag to determine whether the item is selected.
      /// </summary>
      ///
      /// <value>  True if selected, false if not. </value>

      bool Selected
      {
         get;
         // Changes here are expected to raise ItemChanged with the Selected event type.
         set;
      }

      /// <summary>
      /// Functional API to handle a logical and physical item change.
      /// </summary>
      
      event ListItemHandler ItemChanged;
   }
}
