using System;

namespace PelvoTor.Gui.Utilities {
  /// <summary>
  /// Float input validator.
  /// </summary>
  public class FloatValidator : IInputValidator {
    /// <summary>
    /// Empty constructor.
    /// </summary>
    public FloatValidator() { }

    /// <summary>
    /// Constructor specifying a range.
    /// </summary>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Maximum.</param>
    public FloatValidator(float min, float max) {
      SetRange(min, max);
    }

    /// <summary>
    /// Without SetRange, the whole finite float range is accepted.
    /// </summary>
    float minimum = Single.MinValue;
    float maximum = Single.MaxValue;

    /// <summary>
    /// Validate the string.
    /// </summary>
    /// <param name="value">String to validate.</param>
    /// <returns>Validation state.</returns>
    public ValidationState Validate(string value) {
      if (String.IsNullOrEmpty(value)) {
        return ValidationState.Intermediate;
      }
      float test;
      try {
        // Parsing uses the current culture, so the decimal separator follows the user's locale.
        test = Single.Parse(value);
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
    public void SetRange(float min, float max) {
      // Bounds are swapped when reversed, so SetRange(1.5f, -1.5f) allows -1.5 to 1.5.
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
