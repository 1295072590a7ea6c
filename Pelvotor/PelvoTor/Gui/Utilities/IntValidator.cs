using System;

namespace PelvoTor.Gui.Utilities {
  /// <summary>
  /// Integer input validator.
  /// </summary>
  public class IntValidator : IInputValidator {
    /// <summary>
    /// Empty constructor.
    /// </summary>
    public IntValidator() { }

    /// <summary>
    /// Constructor specifying a range.
    /// </summary>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Maximum.</param>
    public IntValidator(int min, int max) {
      SetRange(min, max);
    }

    /// <summary>
    /// Without SetRange, every value an Int32 can hold is accepted.
    /// </summary>
    int minimum = Int32.MinValue;
    int maximum = Int32.MaxValue;

    /// <summary>
    /// Validate the string.
    /// </summary>
    /// <param name="value">String to validate.</param>
    /// <returns>Validation state.</returns>
    public ValidationState Validate(string value) {
      // An empty field counts as unfinished rather than wrong, so the user can clear it and type
      // again.
      if (String.IsNullOrEmpty(value)) {
        return ValidationState.Intermediate;
      }
      int test;
      try {
        test = Int32.Parse(value);
      }
      catch {
        return ValidationState.Invalid;
      }
      // Out-of-range numbers are Intermediate, not Invalid, because they may be a prefix of a
      // valid entry, such as typing 1 on the way to 15 with a minimum of 10.
      if (test < minimum || test > maximum) {
        return ValidationState.Intermediate;
      }
      return ValidationState.Valid;
    }

    /// <summary>
    /// Set the minimum and maximum allowed.
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    public void SetRange(int min, int max) {
      // Bounds may be given in either order; SetRange(10, 5) stores 5 to 10, and equal bounds
      // allow exactly one value.
      if (min < max) {
        minimum = min;
        maximum = max;
      } else {
        maximum = min;
        minimum = max;
      }
    }
  }
}
