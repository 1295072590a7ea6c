/*
 * Shows the result of the active document's current measurement as a type name and one display
 * text. Three unit view models hold distance, angle and area values. Update records the
 * measurement type, copies the value into the model matching that type, then refreshes
 * DisplayValue and raises notices for the properties that depend on the type. DisplayValue is also
 * refreshed whenever any unit model reports a new DisplayValue, always read from the model
 * matching the recorded type. GetValue hands out that same model.
 */
using System.ComponentModel;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Roamer
{
  /// <summary>
  /// Measure results view model class
  /// </summary>
  public class MeasureResultVM : BaseVM
  {
    public MeasureResultVM()
      : base("MeasureResultVM")
    {
      m_distance= new LinearUnitVm("Distance", false);
      m_angle = new AngularUnitVm("Angle");
      // Area uses a linear unit model given 2, the same value SavedMeasurementVM passes to
      // PrettyPrint for surfaces.
      m_area = new LinearUnitVm("Area", false, 2);

      // All three models are watched. OnValueChanged still reads only the model matching the
      // current type, so a change in another model just rewrites the same text.
      m_distance.PropertyChanged+= OnValueChanged;
      m_angle.PropertyChanged+= OnValueChanged;
      m_area.PropertyChanged+= OnValueChanged;
    }

    public static string MeasurementName(MeasurementType mt)
    {
      // None gives an empty name. Other types look up "RoamerGUI_UIStrings_" plus the enum name,
      // so Distance uses "RoamerGUI_UIStrings_Distance".
      return mt==MeasurementType.None ? "" : Autodesk.Pelvotor.Api.Application.Resources.TryGetString(@"RoamerGUI_UIStrings_" + mt.ToString());
    }

    public string ResultType
    {
      get { return MeasurementName(m_result_type); }
    }

    public bool IsEnabled
    {
      get { return m_result_type!=MeasurementType.None; }
    }

    public bool IsComplete
    {
      get
      {
        // With no result, the measurement counts as complete only when the point-to-point tool has
        // its first point. Any recorded result counts as complete.
        if ( m_result_type==MeasurementType.None )
        {
          DocumentCurrentMeasurement meas= Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentMeasurement;
          return (meas.Tool==MeasurementTool.PointPoint && meas.HasFirstPoint);
        }
        return true;
      }
    }

    public string DisplayValue
    {
      get;
      private set;
    }

    public override string ToString()
    {
      return ResultType+": "+DisplayValue;
    }

    private void OnValueChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only DisplayValue notices from the unit models matter; all other property notices are
      // ignored.
      if ( e.PropertyName=="DisplayValue" )
      {
        switch ( m_result_type )
        {
          case MeasurementType.Distance:
            DisplayValue= m_distance.DisplayValue;
            break;
          case MeasurementType.Angle:
            DisplayValue= m_angle.DisplayValue;
            break;
          case MeasurementType.Surface:
            DisplayValue= m_area.DisplayValue;
            break;
          default:
            DisplayValue= "";
            break;
        }
        OnPropertyChanged("DisplayValue");
      }
    }

    public void Update()
    {
      DocumentCurrentMeasurement m= Api.Application.ActiveDocument.CurrentMeasurement;
      if ( m.HasMeasurement )
      {
        // The type is stored before the value is set, so any notice fired by a unit model's Value
        // setter already selects the right model.
        m_result_type= m.MeasurementType;
        switch ( m.MeasurementType )
        {
          case MeasurementType.None:
            break;
          case MeasurementType.Distance:
            m_distance.Value= m.MeasurementValue;
            break;
          case MeasurementType.Angle:
            m_angle.Value= m.MeasurementValue;
            break;
          case MeasurementType.Surface:
            m_area.Value= m.MeasurementValue;
            break;
        }
      }
      else
      {
        // The unit models keep their last values, but DisplayValue becomes empty through the
        // default case.
        m_result_type= MeasurementType.None;
      }
      // The shown text is taken again from the unit model: a unit model whose value did not
      // change does not fire, yet the units it shows may have changed.
      OnValueChanged(this, new PropertyChangedEventArgs("DisplayValue"));

      OnPropertyChanged("ResultType");
      OnPropertyChanged("IsEnabled");
      OnPropertyChanged("IsComplete");
    }

    /// <summary>
    /// Returns the unit model of the current result, or null when the type is None.
    /// </summary>
    public UnitVm GetValue()
    {
      switch ( m_result_type )
      {
        case MeasurementType.Distance:
          return m_distance;
        case MeasurementType.Angle:
          return m_angle;
        case MeasurementType.Surface:
          return m_area;
        default:
          return null;
      }
    }

    /// <summary>
    /// Type of the result seen by the last Update; None when there was none.
    /// </summary>
    public MeasurementType m_result_type;
    LinearUnitVm m_distance;
    AngularUnitVm m_angle;
    LinearUnitVm m_area;
  }
}
