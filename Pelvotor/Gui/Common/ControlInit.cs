namespace Autodesk.Pelvotor.Gui.Common
{
   /// <summary>
   /// Initializer for the GUI library. Must be called before using the GUI library
   /// </summary>
   public static class ControlInit
   {
      /// <summary>
      /// Initializes the control factory of the GUI library.
      /// </summary>
      /// <returns>The NWControlFactory to pass to the plugin-provided Init</returns>
      public static NWControlFactory Init()
      {
         // Returns the factory from the Gui-level Init, which is needed before any GUI use.
         NWControlFactory ctrlFactory = Gui.ControlInit.Init();
         return ctrlFactory;
      }
   }
}
