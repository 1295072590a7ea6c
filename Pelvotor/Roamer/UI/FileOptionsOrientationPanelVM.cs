/*
 * Holds the editable orientation settings of the file options dialog. These are an up direction
 * picked from preset axes or Custom, typed up and north vector components, and a north angle. The
 * constructor fills the list of localised choices, copies the given vectors into the component
 * properties and selects the up choice that matches the given up vector. Each setter raises
 * PropertyChanged only when its value changes, and the dialog view model listens to those events
 * to write the orientation back. The custom component controls and the north angle control are
 * shown in turn, depending on whether Custom is chosen.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Windows;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using LcUResource = PelvoTor.clr.LcUResource;
  // ------------------------------------------------------------------------------
  public enum Direction
  {
    /// <summary>
    /// Each value carries the same resource key and fallback text used when the localised choice
    /// list is built in the constructor.
    /// </summary>
    [LcUResourceStringAttribute("RoamerUI_UIString_Orientation_Plus_Y", Description = "+Y*")]
    PlusY,
    [LcUResourceStringAttribute("RoamerUI_UIString_Orientation_Minus_Y", Description = "-Y*")]
    MinusY,
    [LcUResourceStringAttribute("RoamerUI_UIString_Orientation_Plus_Z", Description = "+Z*")]
    PlusZ,
    [LcUResourceStringAttribute("RoamerUI_UIString_Orientation_Minus_Z", Description = "-Z*")]
    MinusZ,
    [LcUResourceStringAttribute("RoamerUI_UIString_Orientation_Custom", Description = "Custom*")]
    Custom,
  }

  // ------------------------------------------------------------------------------
  public class FileOptionsOrientationPanelVM : BaseVM
  {
    // ......................................................................
    public FileOptionsOrientationPanelVM(UnitVector3D up, UnitVector3D north, double north_angle)
      : base("FileOptionsOrientationPanelVM")
    {
      // Every Direction member has one entry. UpDirection and the defaults command take their
      // values from this list with Find, so the reference comparison in the UpDirection setter
      // sees the same instances.
      Directions = new List<LocalisedEnum<Direction>>
      {
        new LocalisedEnum<Direction>(LcUResource.FindString("RoamerUI_UIString_Orientation_Plus_Y", "+Y*"), Direction.PlusY),
        new LocalisedEnum<Direction>(LcUResource.FindString("RoamerUI_UIString_Orientation_Minus_Y", "-Y*"), Direction.MinusY),
        new LocalisedEnum<Direction>(LcUResource.FindString("RoamerUI_UIString_Orientation_Plus_Z", "+Z*"), Direction.PlusZ),
        new LocalisedEnum<Direction>(LcUResource.FindString("RoamerUI_UIString_Orientation_Minus_Z", "-Z*"), Direction.MinusZ),
        new LocalisedEnum<Direction>(LcUResource.FindString("RoamerUI_UIString_Orientation_Custom", "Custom*"), Direction.Custom),
      };

      // These setters raise PropertyChanged, but no outside handler can be attached yet while the
      // constructor runs.
      UpX = up.X;
      UpY = up.Y;
      UpZ = up.Z;

      NorthX = north.X;
      NorthY = north.Y;
      NorthZ = north.Z;

      NorthAngle =
        new AngularUnitVm(nameof(NorthAngle), false);

      // The angle lives in its own view model, whose changes the dialog view model watches
      // separately from this object's event.
      NorthAngle.Value = north_angle;

      // An up vector that matches none of the four axes selects Custom. For example, (1, 0, 0)
      // selects Custom because +X has no preset, while (0, 0, -1) selects MinusZ.
      UpDirection = up.DirectionEquals(UnitVector3D.UnitY) ?
        Directions.Find(d => d.Value == Direction.PlusY) :
        up.DirectionEquals(UnitVector3D.UnitY.Negate()) ?
          Directions.Find(d => d.Value == Direction.MinusY) :
          up.DirectionEquals(UnitVector3D.UnitZ) ?
            Directions.Find(d => d.Value == Direction.PlusZ) :
            up.DirectionEquals(UnitVector3D.UnitZ.Negate()) ?
              Directions.Find(d => d.Value == Direction.MinusZ) :
              Directions.Find(d => d.Value == Direction.Custom);
    }

    // ......................................................................
    public List<LocalisedEnum<Direction>> Directions { get; set; }

    private LocalisedEnum<Direction> m_up_direction;

    // ......................................................................
    public LocalisedEnum<Direction> UpDirection
    {
      get => m_up_direction;

      set
      {
        // Compared by reference, which works because the choices are the shared list instances;
        // picking the current entry raises nothing.
        if (!ReferenceEquals(value, m_up_direction))
        {
          m_up_direction = value;
          OnPropertyChanged("UpDirection");
          // Both visibilities are derived from UpDirection, so they are announced together with
          // it.
          OnPropertyChanged("CustomControlsVisibility");
          OnPropertyChanged("NorthAngleVisibility");
        }
      }
    }

    // ......................................................................
    public Visibility CustomControlsVisibility =>
      UpDirection.Value == Direction.Custom ?
        Visibility.Visible :
        Visibility.Collapsed;

    // ......................................................................
    public Visibility NorthAngleVisibility =>
      UpDirection.Value != Direction.Custom ?
        Visibility.Visible :
        Visibility.Collapsed;

    public double m_up_x;
    public double m_up_y;
    public double m_up_z;

    // ......................................................................
    public double UpX
    {
      get => m_up_x;

      set
      {
        // Only a real change raises UpX. The dialog view model reads these values when the up
        // choice or a north component changes.
        if (value != m_up_x)
        {
          m_up_x = value;
          OnPropertyChanged("UpX");
        }
      }
    }

    // ......................................................................
    public double UpY
    {
      get => m_up_y;

      set
      {
        if (value != m_up_y)
        {
          m_up_y = value;
          OnPropertyChanged("UpY");
        }
      }
    }

    // ......................................................................
    public double UpZ
    {
      get => m_up_z;

      set
      {
        if (value != m_up_z)
        {
          m_up_z = value;
          OnPropertyChanged("UpZ");
        }
      }
    }

    public double m_north_x;
    public double m_north_y;
    public double m_north_z;

    // ......................................................................
    public double NorthX
    {
      get => m_north_x;

      set
      {
        // Each north setter raises a six-letter North name, which the dialog view model treats as
        // a north vector edit unless it is itself copying a north vector in after a north-angle
        // change.
        if (value != m_north_x)
        {
          m_north_x = value;
          OnPropertyChanged("NorthX");
        }
      }
    }

    // ......................................................................
    public double NorthY
    {
      get => m_north_y;

      set
      {
        if (value != m_north_y)
        {
          m_north_y = value;
          OnPropertyChanged("NorthY");
        }
      }
    }

    // ......................................................................
    public double NorthZ
    {
      get => m_north_z;

      set
      {
        if (value != m_north_z)
        {
          m_north_z = value;
          OnPropertyChanged("NorthZ");
        }
      }
    }

    // ......................................................................
    public AngularUnitVm NorthAngle { get; set; }

    /// <summary>
    /// Created on the first read of DefaultsCommand and reused after that.
    /// </summary>
    private DelegateCommand m_defaults_command;

    // ......................................................................
    public DelegateCommand DefaultsCommand
    {
      get
      {
        if (m_defaults_command == null)
        {
          m_defaults_command = new DelegateCommand(() =>
          {
            // Selects the +Z up choice. Through UpDirection's change event, the dialog view model
            // then writes up (0, 0, 1) with the current north. If +Z is already chosen, nothing is
            // raised.
            UpDirection = Directions.Find(d => d.Value == Direction.PlusZ);
          }
          );
        }

        return m_defaults_command;
      }
    }
  }
}
