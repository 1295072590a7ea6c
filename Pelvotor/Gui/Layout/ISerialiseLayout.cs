namespace Autodesk.Pelvotor.Gui.Layout 
{
   /// <summary>
   /// This interface declares the set and get layout methods, to support binary or XML persistence
   /// of a NWDialogControlLayout object.
   /// </summary>
   ///
   /// <remarks>
   /// This interface supports serialisation of layouts, allowing the layouts to be preserved between
   /// instances of a pelvotor viewer.
   /// </remarks>
   
   public interface ISerialiseLayout
   {
      /// <summary>
      /// Sets the layout.
      /// </summary>
      ///
      /// <param name="layout"> The layout. </param>
      
      void SetLayout(NWDialogControlLayout layout);
      
      /// <summary>
      /// Gets the layout.
      /// </summary>
      ///
      /// <returns>   The layout. </returns>
      
      NWDialogControlLayout GetLayout();
   }
}
