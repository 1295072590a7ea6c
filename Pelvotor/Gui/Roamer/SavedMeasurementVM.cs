/*
 * View model for one saved measurement. It holds a name, an expanded flag and editing state around
 * a MeasurePanelDataVM that carries the raw result. Details builds label/value rows from that data
 * on every read. The first row is the result value formatted with the current unit preferences.
 * Start point, end point and difference rows follow as the result type and tool allow, and each
 * point row is followed by its info rows. DetailsChanged only raises the notice, so a view rereads
 * the rows; ToString joins the same rows as text. Collapsing ends editing, and editing drives
 * focus.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
  /// <summary>
  /// Saved measurement data view model
  /// </summary>
  public class SavedMeasurementVM : BaseVM
  {
    public SavedMeasurementVM(string name, MeasurePanelDataVM details, bool expanded= true)
      : base("SavedMeasurementVM")
    {
      Name = name;

      m_details= details;

      Expanded= expanded;
    }

    public string Name
    {
      get { return m_name; }
      set
      {
        if ( m_name!= value )
        {
          m_name= value;
          OnPropertyChanged("Name");
        }
      }
    }

    /// <summary>
    /// Puts the formatted name only on a point's first row; later rows get an empty label. With
    /// "Start {0}" and a point named "P" with short info "A" and long info "B", "C", the rows are
    /// ("Start P","A"), ("","B"), ("","C"). A point with blank short info puts its name on its
    /// first long-info row.
    /// </summary>
    public static List<KeyValuePair<string, string>> InfoDetails(List<PointInfo> point_data, string format_str)
    {
      List<KeyValuePair<string, string>> details= new List<KeyValuePair<string, string>>();

      foreach ( PointInfo pi in point_data )
      {
        string short_info= pi.ShortInfo;
        string name= string.Format(format_str, pi.DisplayName);
        if ( !string.IsNullOrWhiteSpace(short_info) )
        {
          details.Add(new KeyValuePair<string, string>(name, short_info));
          name= "";
        }
        foreach ( string long_info in pi.LongInfo )
        {
          details.Add(new KeyValuePair<string, string>(name, long_info));
          name= "";
        }
      }
      return details;
    }

    /// <summary>
    /// Wraps a point in a unit view model so its text comes from that model's ToString.
    /// </summary>
    public static Point3DUnitVm NewPoint3DUnitVm(Point3D point)
    {
      Point3DUnitVm pud= new Point3DUnitVm(true);
      pud.Value= point;
      return pud;
    }

    public bool DisplayStartPoint
    {
      // Surface results and the area vertex tool have no start point.
      get { return m_details.m_result_type!=MeasurementType.Surface &&
          m_details.m_tool_used!=MeasurementTool.AreaVertex; }
    }

    public bool DisplayEndPoint
    {
      // Unlike the start point, the end point is also hidden when there is no result.
      get { return m_details.m_result_type!= MeasurementType.Surface &&
          m_details.m_result_type!= MeasurementType.None &&
          m_details.m_tool_used!= MeasurementTool.AreaVertex; }
    }

    public bool DisplayDifference
    {
      // A difference row appears only for distances not taken with the area vertex tool.
      get { return m_details.m_result_type==MeasurementType.Distance &&
          m_details.m_tool_used!= MeasurementTool.AreaVertex; }
    }

    public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, string>> Details
    {
      get
      {
        // A new collection is built on each read, so changes made to a returned collection are not
        // kept.
        System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, string>> details= new System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, string>>();

        string measure_value;
        // Angles use the angular preference. Other results use the linear preference with a last
        // argument of 2 for Surface and 1 otherwise, matching the area unit model in
        // MeasureResultVM.
        if ( m_details.m_result_type==MeasurementType.Angle )
          LcOaUnit.PrettyPrint(m_details.m_result_value, LcOaUnitProps.GetAngularUnitPref(), out measure_value, true);
        else if ( m_details.m_result_type==MeasurementType.None )
          measure_value= "";
        else
          LcOaUnit.PrettyPrint(m_details.m_result_value, LcOaUnitProps.GetLinearUnitPref(), out measure_value, true, m_details.m_result_type==MeasurementType.Surface ? 2 : 1);

        System.Action<string, string> AddDefault= (name, val) => details.Add(new KeyValuePair<string, string>(name, val));

        string measure_name= MeasureResultVM.MeasurementName(m_details.m_result_type);
        // The result row is skipped only when both name and value are blank, as with None.
        if ( !string.IsNullOrWhiteSpace(measure_name) || !string.IsNullOrWhiteSpace(measure_value) )
          AddDefault(measure_name, measure_value);

        if ( DisplayStartPoint )
        {
          AddDefault(LcUResource.FindString("RoamerGUI_Measure_Start_Point", "Start Point"), NewPoint3DUnitVm(m_details.m_start).ToString());
          // Info rows follow directly after their point row.
          details.AddRange(InfoDetails(m_details.m_start_data, LcUResource.FindString("RoamerGUI_Measure_Start", "Start {0}")));
        }
        if ( DisplayEndPoint )
        {
          AddDefault(LcUResource.FindString("RoamerGUI_Measure_End_Point", "End Point"), NewPoint3DUnitVm(m_details.m_end).ToString());
          details.AddRange(InfoDetails(m_details.m_end_data, LcUResource.FindString("RoamerGUI_Measure_End", "End {0}")));
        }
        if ( DisplayDifference )
        {
          AddDefault(LcUResource.FindString("RoamerGUI_Measure_Difference", "Difference"), NewPoint3DUnitVm(m_details.m_difference).ToString());
        }

        return details;
      }
    }

    public void DetailsChanged()
    {
      OnPropertyChanged("Details");
    }

    public override string ToString()
    {
      // Each row becomes "label: value" on its own line, so rows with empty labels begin with ":
      // ".
      return string.Join("\n", Details.Select(kvp => $"{kvp.Key}: {kvp.Value}"));
    }

    public bool Expanded
    {
      get { return m_expanded; }
      set
      {
        if ( m_expanded!=value )
        {
          m_expanded= value;
          OnPropertyChanged("Expanded");
          // Collapsing ends any edit, which through IsEditing also clears focus.
          if ( !m_expanded ) IsEditing= false;
        }
      }
    }

    public bool IsEditing
    {
      get { return m_editing; }
      set
      {
        if ( m_editing!=value )
        {
          m_editing= value;
          OnPropertyChanged("IsEditing");
          // Focus follows editing: starting an edit sets IsFocused and ending one clears it.
          IsFocused=  m_editing;
        }
      }
    }

    public bool IsFocused
    {
      get { return m_is_focused; }
      set
      {
        if ( m_is_focused!=value )
        {
          m_is_focused= value;
          OnPropertyChanged("IsFocused");
        }
      }
    }

    public MeasurePanelDataVM m_details;
    string m_name;
    bool m_expanded;
    bool m_editing;
    bool m_is_focused;
  }
}
