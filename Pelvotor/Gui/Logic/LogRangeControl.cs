using System;

namespace Autodesk.Pelvotor.Gui.Logic {
  /// <summary>
  /// Base for a control generating values within a specified range.
  /// These controls share as many numeric base types as possible and
  /// adjust accordingly.
  /// </summary>
  public abstract class LogRangeControl : LogEditControl {
    /// <summary>
    /// Handling for commandable data.
    /// </summary>
    public override object InputData {
      get {
        return Value;
      }
      // Only a boxed double is accepted; an int or float is ignored without error.
      set {
        if (value.GetType().Equals(typeof(double))) {
          Value = (double)value;
        }
      }
    }

    /// <summary>
    /// Event handler for received events.
    /// </summary>
    /// <param name="sender">The logical interface sending the event.</param>
    /// <param name="e">The type of event.</param>
    override public void EventReceiver(object sender, 
      System.EventArgs e) {
      // A null argument is rejected before dispatch.
      if (e == null) {
        throw new System.ArgumentNullException("e");
      }
      Events.DoubleValueChangedArgs dvc;
      if ((dvc = e as Events.DoubleValueChangedArgs) !=
        null) {
        Value = dvc.Value;
      }
      else {
        base.EventReceiver(sender, e);
      }
    }

    /// <summary>
    /// The current bar position.
    /// </summary>
    private double currentPos = 0.0d;

    /// <summary>
    /// The current bar position.
    /// </summary>
    public double Value {
      get {
        return currentPos;
      }
      // Notifications fire only on a real change, so echoed events from the physical control do
      // not loop.
      set {
        if (currentPos != value) {
          currentPos = value;
          // The physical control is updated before client subscribers, so handlers see the display
          // already in step.
          OnLogicChanged(this, new Events.DoubleValueChangedArgs(
            currentPos));
          if (VCsub != null) {
            VCsub(currentPos);
          }
        }
      }
    }

    /// <summary>
    /// The event when the current position is changed.
    /// </summary>
    public event Events.DoubleValueChangedArgs.Handler ValueChanged {
      add {
        VCsub += value;
      }
      remove {
        VCsub -= value;
      }
    }

    /// <summary>
    /// The instance of the delegate.
    /// </summary>
    Events.DoubleValueChangedArgs.Handler VCsub;

    /// <summary>
    /// The minimum value that this control will deliver.
    /// </summary>
    private double minimum = 0.0d;
    
    /// <summary>
    /// The maximum value that this control will deliver.
    /// </summary>
    private double maximum = 100.0d;
    
    /// <summary>
    /// The step size to use when the control is dragged.
    /// </summary>
    private double step = 1.0d;
    
    /// <summary>
    /// The number of decimal places to use.
    /// </summary>
    private int decPlaces = 0;

    /// <summary>
    /// The minimum value that this control will deliver.
    /// </summary>
    public double Minimum {
      get {
        return minimum;
      }
      // Raising the minimum past the maximum drags the maximum with it, so the range never
      // inverts.
      set {
        if (minimum != value) {
          minimum = value;
          if (minimum > maximum) {
            maximum = minimum;
          }
          OnLogicChanged(this, new Events.RangeChangedArgs(minimum, 
            maximum));
        }
        // If minimum is set higher than the current value, change 
        // the current value too
        if (Value < minimum) {
          Value = minimum;
        }
      }
    }
    
    /// <summary>
    /// The maximum value that this control will deliver.
    /// </summary>
    public double Maximum {
      get {
        return maximum;
      }
      set {
        if (maximum != value) {
          maximum = value;
          // Lowering the maximum below the minimum drags the minimum down with it.
          if (maximum < minimum) {
            minimum = maximum;
          }
          OnLogicChanged(this, new Events.RangeChangedArgs(minimum, 
            maximum));
        }
        // If maximum is set lower than the current value, change
        // the current value too
        if (Value > maximum) {
          Value = maximum;
        }
      }
    }
    
    /// <summary>
    /// The step size to use when the control is dragged.
    /// </summary>
    public double StepSize {
      get {
        return step;
      }
      set {
        if (step != value) {
          step = value;
          OnLogicChanged(this, new Events.StepChangeArgs(step));
        }
      }
    }
    
    /// <summary>
    /// The number of decimal places to use.
    /// </summary>
    public int DecimalPlaces {
      get {
        return decPlaces;
      }
      set {
        if (decPlaces != value) {
          decPlaces = value;
          OnLogicChanged(this, new Events.DecimalPlacesArgs(
            decPlaces));
        }
      }
    }

    /// <summary>
    /// Provides access to several settings that must be consistent 
    /// within a framework.
    /// </summary>
    /// <param name="min">
    /// The minimum value that the control will display.
    /// </param>
    /// <param name="max">
    /// The maximum value that the control will display.
    /// </param>
    /// <param name="step">
    /// The size of the step used to increment the value.
    /// </param>
    /// <param name="decimals">
    /// The number of decimal places delivered.
    /// </param>
    public void SetRange(double min, double max, double step, 
      int decimals) {
      DecimalPlaces = decimals;
      Minimum = min;
      Maximum = max;
      StepSize = step;
    }
  }

#if PELVOTOR_OLDER_COPY // older copy of Autodesk.Pelvotor.Gui.Logic.LogNumericSpin (Logic/LogNumericSpin.cs); the newer copy is built
  /// <summary>
  /// A wrap-around NumericUpDown control.
  /// </summary>
  public class LogNumericSpin : LogRangeControl {
    /// <summary>
    /// Constructor.
    /// </summary>
    public LogNumericSpin() {
      // Auto-sizing is turned off so the spin box keeps the size its layout gives it.
      AutoSize = false;
    }
  }
#endif
}
