/*
 * A user control for editing a length value along an alignment, plus a view model that keeps the
 * value's bounds and step in line with the bound LinearUnitVm. The control's dependency properties
 * take the bounds in meters and the value itself. Their change callbacks pass these to the view
 * model, which stores the meter bounds and converts them into the value's source units. The view
 * model also listens to the value and to the global options event. It widens the bounds to admit
 * out-of-range values, and it recomputes the step and the bounds when units change.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.InteropHelper;
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
  public class CivilAlignmentValueVM : BaseVM
  {
    private LinearUnitVm m_value;
    /// <summary>
    /// Bounds as given in meters, kept so that Maximum and Minimum can be converted again when the
    /// value's SourceUnits change.
    /// </summary>
    private double m_max_m;
    private double m_min_m;
    /// <summary>
    /// Bounds expressed in the value's SourceUnits, as exposed to bindings.
    /// </summary>
    private double m_max;
    private double m_min;
    /// <summary>
    /// Step in the value's display units, set only by OnGlobalOptionsChanged.
    /// </summary>
    private double m_inc_value;

    public double Maximum
    {
      get => m_max;
      set
      {
        m_max = value;
        OnPropertyChanged("Maximum");
      }
    }
    public double Minimum
    {
      get => m_min;
      set
      {
        m_min = value;
        OnPropertyChanged("Minimum");
      }
    }
    public double Step
    {
      get => m_inc_value;
      set
      {
        m_inc_value = value;
        OnPropertyChanged("Step");
      }
    }

    public LinearUnitVm Value
    {
      get => m_value;
      set
      {
        m_value = value;
        OnPropertyChanged("Value");
      }
    }

    public CivilAlignmentValueVM() : base("CivilAlignmentValueVM")
    {
      // The event is static, so it keeps this instance reachable until DisposeManaged
      // unsubscribes.
      MainDocumentInteropExtensions.GlobalOptionsChanged += OnGlobalOptionsChanged;
    }

    protected override void DisposeManaged()
    {
      MainDocumentInteropExtensions.GlobalOptionsChanged -= OnGlobalOptionsChanged;
      base.DisposeManaged();
    }

    private void OnGlobalOptionsChanged(object sender, EventArgs e)
    {
      if (Value != null)
      {
        // The branch depends on whether this figure is an exact power of ten, e.g. 1000 gives
        // exponent 3 and takes the first branch, while 3.28 gives about 0.52 and takes the second;
        // in the first branch Step ends up equal to one_display_unit.
        double one_display_unit = LcOaUnit.Convert(1.0, Autodesk.Pelvotor.Api.Units.Meters, Value.DisplayUnits, 1);
        double exponent = Math.Log10(one_display_unit);

        if (Math.Round(exponent) == exponent)
        {
          // The Length Unit user setting is a whole power of ten
          // so we can use increments of 1 of the current display units e.g. 1.1, 1.2, 1.3  
          this.Step = LcOaUnit.Convert(1.0, Autodesk.Pelvotor.Api.Units.Meters, Value.DisplayUnits, 1);
        }
        else
        {
          // The Length Unit user setting isn't a whole power of ten so we'll use 
          // single feet of the current display units
          this.Step = LcOaUnit.Convert(1.0, Autodesk.Pelvotor.Api.Units.Feet, Value.DisplayUnits, 1);
        }
      }
    }

    /// <summary>
    /// Stores the meter bound but converts it only when a value is present; with Value null only
    /// m_max_m changes, and Maximum is set later when this is called again after a value arrives or
    /// when SourceUnits change.
    /// </summary>
    public void InitMaximum(double maximum_in_meters)
    {
      m_max_m = maximum_in_meters;
      if (Value != null)
      {
        this.Maximum = LcOaUnit.Convert(
          maximum_in_meters,
          Autodesk.Pelvotor.Api.Units.Meters,
          Value.SourceUnits,
          1);
      }
    }

    public void InitMinimum(double minimum_in_meters)
    {
      m_min_m = minimum_in_meters;
      if (Value != null)
      {
        this.Minimum = LcOaUnit.Convert(
          minimum_in_meters,
          Autodesk.Pelvotor.Api.Units.Meters,
          Value.SourceUnits,
          1);
      }
    }

    /// <summary>
    /// Moves the PropertyChanged subscription from the old value to the new one, so a replaced
    /// value no longer drives this view model, then recomputes Step for the new value's display
    /// units.
    /// </summary>
    public void InitValue(LinearUnitVm value)
    {
      if (Value != null)
      {
        Value.PropertyChanged -= Value_PropertyChanged;
      }

      Value = value;

      if (Value != null)
      {
        Value.PropertyChanged += Value_PropertyChanged;
      }

      OnGlobalOptionsChanged(null, null);
    }

    private void Value_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Value")
      {
        // Widens the bounds to admit an out-of-range value, e.g. with Maximum 100 and a new value
        // of 120, Maximum becomes 120 and the minimum check is skipped.
        if (Value.Value > Maximum)
        {
          Maximum = Value.Value;
          return;
        }

        if (Value.Value < Minimum)
        {
          Minimum = Value.Value;
        }
        return;
      }

      // Source units changed, so Step is refreshed and both bounds are converted again from the
      // stored meter figures.
      if (e.PropertyName == "SourceUnits")
      {
        OnGlobalOptionsChanged(null, null);
        InitMaximum(m_max_m);
        InitMinimum(m_min_m);
      }

    }

  }

  /// <summary>
  /// Interaction logic for CivilAlignmentValue.xaml
  /// </summary>
  public partial class CivilAlignmentValue
  {
    /// <summary>
    /// Registered under the name MaximumMeters to match the CLR wrapper; the defaults
    /// double.MaxValue and double.MinValue leave the range open until a bound is set.
    /// </summary>
    public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
        "MaximumMeters",
        typeof(double),
        typeof(CivilAlignmentValue),
        new FrameworkPropertyMetadata(
          double.MaxValue,
          new PropertyChangedCallback(CivilAlignmentValue.OnMaximumChanged)) {});

    public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
        "MinimumMeters",
        typeof(double),
        typeof(CivilAlignmentValue),
        new FrameworkPropertyMetadata(
          double.MinValue,
          new PropertyChangedCallback(CivilAlignmentValue.OnMinimumChanged)) {});

    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        "Value",
        typeof(LinearUnitVm),
        typeof(CivilAlignmentValue),
        new FrameworkPropertyMetadata(
          null,
          new PropertyChangedCallback(CivilAlignmentValue.OnValueChanged)) {});

    private static void OnMaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      var c = obj as CivilAlignmentValue;

      // Passes the new bound in meters; the view model converts it into the value's source units.
      c.m_data.InitMaximum((double)e.NewValue);
    }

    private static void OnMinimumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      var c = obj as CivilAlignmentValue;

      c.m_data.InitMinimum((double)e.NewValue);
    }
    private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      var c = obj as CivilAlignmentValue;

      c.m_data.InitValue((LinearUnitVm)e.NewValue);
      // Bounds are applied again after InitValue, because bounds set earlier while Value was null
      // were stored in meters but not converted.
      c.m_data.InitMaximum(c.MaximumMeters);
      c.m_data.InitMinimum(c.MinimumMeters);
    }

    #region Public Members

    public double MaximumMeters
    {
      get => (double)GetValue(MaximumProperty);
      set => SetValue(MaximumProperty, value);
    }

    public double MinimumMeters
    {
      get => (double)GetValue(MinimumProperty);
      set => SetValue(MinimumProperty, value);
    }

    public LinearUnitVm Value
    {
      get => GetValue(ValueProperty) as LinearUnitVm;
      set => SetValue(ValueProperty, value);
    }

    #endregion

    private CivilAlignmentValueVM m_data;

    public CivilAlignmentValue()
    {
      InitializeComponent();
      // Each control creates its own view model and makes it the DataContext of u_main rather than
      // of the control itself.
      m_data = new CivilAlignmentValueVM();
      u_main.DataContext = m_data;
    }

  }
}
