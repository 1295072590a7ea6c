using System;

namespace PelvoTor.Gui.Utilities {
  /// <summary>
  /// RegExp-based input validator.
  /// </summary>
  public class RegExpValidator : IInputValidator {
    /// <summary>
    /// Validate the string.
    /// </summary>
    /// <param name="value">String to validate.</param>
    /// <returns>Validation state.</returns>
    public ValidationState Validate(string value) {
      // Only emptiness is checked; any non-empty text is Valid.
      if (String.IsNullOrEmpty(value)) {
        return ValidationState.Intermediate;
      }
      return ValidationState.Valid;
    }
  }
}
