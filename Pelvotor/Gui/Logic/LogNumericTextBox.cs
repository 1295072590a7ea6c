using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A logical text box control representing a numeric value.
  /// </summary>
  /// <remarks>The value check is a task of the numeric validator
  /// plugin used by this control. Each numeric text box uses a default
  /// input validator unless you override the behaviour by specifying a
  /// custom validator through the constructor.
  /// </remarks>
  public class LogNumericTextBox : LogTextBox
  {
    /// <summary>
    /// Default Constructor
    /// </summary>
    public LogNumericTextBox()
    {
      AutoSize = false;
    }
    /// <summary>
    /// Constructor with option to specify input validator.
    /// </summary>
    /// <param name="validator">input validator for this text box</param>
    /// <remarks>Input validation is determined by whether the supplied validator allows
    /// the value to pass its test. If you do not specify an input validator the
    /// <i>numeric box</i> will supply the default validator.</remarks>
    public LogNumericTextBox(IInputValidator validator)
    {
      // AutoSize stays at its default here, unlike in the parameterless constructor.
      Validator = validator;
    }
  }
}
