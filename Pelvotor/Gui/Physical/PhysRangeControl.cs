using System;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Physical
{
  /// <summary>
  /// Provides a physical representation of a range based value control
  /// </summary>
  public abstract class PhysRangeControl : PhysEditControl
  {
        #region Constructors
    /// <summary>
    /// Initialise a new instance of <see cref="Gui.Physical.PhysRangeControl"/>.
    /// </summary>
    protected PhysRangeControl()
    {
    }
        #endregion

        #region Create Control
    /// <summary>
    /// When implemented in a derived class, creates a winforms
    /// <see cref="System.Windows.Forms.Control"/> type widget and assigns it to the
    /// <see cref="Autodesk.Pelvotor.Gui.Physical.PhysControl.baseControl"/> member.
    /// </summary>
    protected abstract override void SetBaseControl();
        #endregion

    /// <summary>
    /// When implemented in a derived class, gets/sets the value for this control.
    /// </summary>
    public abstract double Value
    {
      get;
      set;
    }

    /// <summary>
    /// When implemented in a derived class, sets the range of values
    /// for this control
    /// </summary>
    /// <param name="min">The minimum value for this control</param>
    /// <param name="max">The maximum value for this control</param>
    /// <param name="step">The value used in incrementing or decrementing
    /// this control's value</param>
    public abstract void SetRange(double min, double max, double step);

    /// <summary>
    /// When implemented in a derived class, gets/sets the step/increment
    /// value for this control
    /// </summary>
    public abstract double Step
    {
      get;
      set;
    }

    /// <summary>
    /// When implemented in a derived class, sets the number of decimal
    /// places to display
    /// </summary>
    /// <param name="numPlaces">The number of decimal places to show,
    /// with any truncation using rounding to the nearest value</param>
    public abstract void SetDecimalPlaces(int numPlaces);

        #region Control
    /// <summary>
    /// Connect the baseControl necessary
    /// </summary>
    protected override void ConnectBaseControl()
    {
      // Adds nothing of its own; range subclasses hook their widget events in their own overrides
      // and must still call down to this.
      base.ConnectBaseControl();
    }
        #endregion

        #region Physical Implementation
    /// <summary>
    /// Copies the basic properties of an <see cref="Autodesk.Pelvotor.Gui.Interface.ILogicalControl"/>
    /// to the relevant properties of the wrapped backing object and this control
    /// </summary>
    /// <param name="logic">The <see cref="ILogicalControl"/> to copy</param>
    public override void Init(ILogicalControl logic)
    {
      // Base Init runs first so the widget is named, sized and enabled before range values are
      // applied.
      base.Init(logic);

      LogRangeControl lrc = logic as LogRangeControl;

      if (lrc != null)
      {
        // Decimal places come first, and the range before Value, so the value is shown at the
        // right precision and is not clamped to an old range.
        SetDecimalPlaces(lrc.DecimalPlaces);
        SetRange(lrc.Minimum, lrc.Maximum, lrc.StepSize);
        Value = lrc.Value;
      }
    }

    /// <summary>
    /// Chain of events from <see cref="Autodesk.Pelvotor.Gui.Interface.ILogicalControl"/>
    /// to <see cref="PhysRangeControl"/> and to the wrapped backing object,
    /// which is then used to change the presentation of the control
    /// </summary>
    /// <param name="sender">The object wanting to change this control's presentation</param>
    /// <param name="e">The arguments describing how this control is meant to change,
    /// including what and how</param>
    public override void EventReceiver(object sender, EventArgs e)
    {
      // The range-specific argument types are tested before deferring to the base, which would
      // ignore them.
      if (e == null)
          throw new ArgumentNullException("e");

      DoubleValueChangedArgs dvca = e as DoubleValueChangedArgs;
      if (dvca != null)
      {
        Value = dvca.Value;
        return;
      }

      RangeChangedArgs rca = e as RangeChangedArgs;
      if (rca != null)
      {
        // A range change keeps the current step, since RangeChangedArgs holds only the bounds.
        SetRange(rca.Minimum, rca.Maximum, Step);
        return;
      }

      StepChangeArgs sca = e as StepChangeArgs;
      if (sca != null)
      {
        Step = sca.StepSize;
        return;
      }

      DecimalPlacesArgs dpa = e as DecimalPlacesArgs;
      if (dpa != null)
      {
        SetDecimalPlaces(dpa.NumPlaces);
        return;
      }

      base.EventReceiver(sender, e);
    }
        #endregion
  }
}
