namespace Autodesk.Pelvotor.Gui.Layout 
{
   /// <summary>
   /// This interface declares members to support the internal management of NWUIHostControl
   /// layouts.
   /// </summary>
   
   public interface IInternalLayout
   {
      /// <summary>
      /// Defines a method for adding a child layout.
      /// </summary>
      ///
      /// <param name="child">The new layout being added.</param>
      
      void AddLayout(NWDialogControlLayout child);
      
      /// <summary>
      /// Defines a method for placing a collection of child layouts into a UI element.
      /// </summary>
      /// 
      /// <value>
      /// The child layouts.
      /// </value>
      
       NWDialogControlLayout[] ChildLayouts 
      {
         // Setting the array replaces the whole set of children, whereas AddLayout adds one;
         // implementations decide whether null or an empty array is allowed.
         get; 
         set;
      }

   }
}
