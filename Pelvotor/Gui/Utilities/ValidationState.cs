namespace Autodesk.Pelvotor.Gui.Utilities 
{
   /// <summary>
   /// Defines the enumerations for validating a control's input's state. Is the input valid ?
   /// </summary>

   public enum ValidationState
   {
      /// <summary>
      /// The input is Invalid. 
      /// </summary>
      Invalid = 0,     
      
      /// <summary>
      /// The Input is not necessarily valid, but no definitive decision has been made yet.
      /// </summary>
      Intermediate = 1,  
      
      /// <summary>
      /// The input is valid.
      /// </summary>
      Valid = 2,

   };
}
