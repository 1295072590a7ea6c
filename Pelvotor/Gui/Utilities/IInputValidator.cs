namespace Autodesk.Pelvotor.Gui.Utilities 
{
   /// <summary>
   /// Defines an interface for performing a validation of a string.
   /// </summary>
   ///
   /// <remarks>
   /// Custom code can implement this interface in a class that is passed
   /// to a NWTextEditControl via the Validator Property method.  The edit
   /// control uses this interface to validate changes in the displayed text.
   /// </remarks>
   
   public interface IInputValidator
	{
      /// <summary>
      /// Defines an interface for validating a text string. Is the new text valid ?
      /// </summary>
      ///
      /// <param name="value">The value to validate.</param>
      ///
      /// <returns>Enumeration to describe if the value is valid.</returns>
      
      ValidationState Validate(string value);
	}
}
