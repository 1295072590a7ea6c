using System;

namespace PelvoTor.Gui.Utilities {
  /// <summary>
  /// Double input validator.
  /// </summary>
  public class DoubleValidator : IInputValidator {
    /// <summary>
    /// Empty constructor.
    /// </summary>
    public DoubleValidator() { }

    /// <summary>
    /// Constructor specifying a range.
    /// </summary>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Maximum.</param>
    public DoubleValidator(double min, double max) {
      SetRange(min, max);
    }

    /// <summary>
    /// Without SetRange, the whole finite double range is accepted.
    /// </summary>
    double minimum = Double.MinValue;
    double maximum = Double.MaxValue;

    /// <summary>
    /// Validate the string.
    /// </summary>
    /// <param name="value">String to validate.</param>
    /// <returns>Validation state.</returns>
    public ValidationState Validate(string value) {
      if (String.IsNullOrEmpty(value)) {
        return ValidationState.Intermediate;
      }
      double test;
      try {
        // Parsing uses the current culture, so the decimal separator follows the user's locale.
        test = Double.Parse(value);
      }
      catch {
        return ValidationState.Invalid;
      }
      // Out-of-range values stay Intermediate so partial typing is not rejected outright.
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
    public void SetRange(double min, double max) {
      // Bounds are swapped when reversed, so SetRange(100, 0) allows 0 to 100.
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
