/*
 * Connects the file options dialog to a FileOptions object. The constructor reads the current
 * settings into performance, lighting and orientation panel view models. Each panel edit is then
 * written straight back to the file options through PropertyChanged handlers. A second set of
 * panel view models, not subscribed here, keeps the values seen at opening. Lighting and
 * orientation panels are built only for 3D models, and every hookup for them sits under the same
 * check. UiUnloaded detaches what the constructor attached. North-angle edits and north-vector
 * edits feed each other, and a flag stops that loop.
 */
using Autodesk.Pelvotor.Gui.Common.VM;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using Color = Autodesk.Pelvotor.Api.Color;
using UnitVector3D = Autodesk.Pelvotor.Api.UnitVector3D;

namespace Autodesk.Pelvotor.Roamer.UI
{
  using Interop;

  // ------------------------------------------------------------------------------
  public class FileOptionsDialogVM : BaseVM
  {
    public T AssertAndReturnValue<T>(T value)
    {
      return value;
    }

    /// <summary>
    /// True only while OrientationVM_PropertyChanged copies a recomputed north vector back into the
    /// orientation panel. The NorthX/NorthY/NorthZ notifications raised during that copy are
    /// ignored instead of being sent back to the file options as a new orientation.
    /// </summary>
    private bool m_syncing_north_angle;

    /// <summary>
    /// Every handler in this class writes its change into this object as soon as the matching panel
    /// value changes.
    /// </summary>
    private FileOptions m_file_options;

    // ......................................................................
    public FileOptionsDialogVM(FileOptions file_options) : base("FileOptionsDialogVM")
    {
      m_file_options = file_options;
      // Read once and shared by both the live and the snapshot performance panels.
      var near_clipping_mode = file_options.GetNearClippingMode();
      var far_clipping_mode = file_options.GetFarClippingMode();
      var backface_culling_mode = file_options.GetBackfaceCullingMode();

      // .........................................
      PerformanceVM = new FileOptionsPerformancePanelVM(
        file_options.GetSpeed(),
        backface_culling_mode,
        near_clipping_mode,
        file_options.GetNearClippingDistance(),
        far_clipping_mode,
        file_options.GetFarClippingDistance(),
        file_options.GetIs3dModel(),
        file_options.GetAreaCullThreshold()
      );

      // Built from the same values but not subscribed here. It keeps the settings as they were at
      // opening while PerformanceVM follows the edits.
      OriginalPerformanceVM = new FileOptionsPerformancePanelVM(
        file_options.GetSpeed(),
        backface_culling_mode,
        near_clipping_mode,
        file_options.GetNearClippingDistance(),
        far_clipping_mode,
        file_options.GetFarClippingDistance(),
        file_options.GetIs3dModel(),
        file_options.GetAreaCullThreshold()
      );

      // .........................................
      if (m_file_options.GetIs3dModel())
      {
        // Global ambient comes back as a tuple of three doubles and is turned into a Color once
        // for both lighting panels.
        Color global_ambient = ColorFromTuple3(file_options.GetGlobalAmbient());

        LightingVM =
          new FileOptionsLightingPanelVM(
            global_ambient,
            file_options.GetHeadlightAmbient(),
            file_options.GetHeadlightIntensity(),
            file_options.GetNumLights(),
            file_options.GetAmbientIsBlack()
          );

        OriginalLightingVM =
          new FileOptionsLightingPanelVM(
            global_ambient,
            file_options.GetHeadlightAmbient(),
            file_options.GetHeadlightIntensity(),
            file_options.GetNumLights(),
            file_options.GetAmbientIsBlack()
          );

        // .........................................
        Tuple<UnitVector3D, UnitVector3D> orientation = file_options.GetOrientation();

        OrientationVM =
            new FileOptionsOrientationPanelVM(
              orientation.Item1, orientation.Item2, m_file_options.GetNorthAngle()
            );

        // Snapshot of the opening orientation, built like OrientationVM but left without handlers.
        OriginalOrientationVM =
            new FileOptionsOrientationPanelVM(
              orientation.Item1, orientation.Item2, m_file_options.GetNorthAngle()
            );

        // Handlers are attached only after every panel is built. Values set while the panels are
        // constructed therefore cause no writes back to the file options.
        LightingVM.PropertyChanged +=
            LightingVM_PropertyChanged;

        OrientationVM.PropertyChanged +=
            OrientationVM_PropertyChanged;

        // NorthAngle is a separate view model, so its changes arrive on its own event rather than
        // on OrientationVM's. They are forwarded as a NorthAngle change.
        OrientationVM.NorthAngle.PropertyChanged +=
            NorthAngle_PropertyChanged;
      }
      // .........................................
      PerformanceVM.PropertyChanged +=
          PerformanceVM_PropertyChanged;

      // Distance values are also watched on their own view models. PerformanceVM's handler reacts
      // only to the clipping modes, so distance edits reach the file options through these two
      // handlers.
      PerformanceVM.FarClippingDistance.PropertyChanged +=
        FarClippingDistance_PropertyChanged;

      PerformanceVM.NearClippingDistance.PropertyChanged +=
        NearClippingDistance_PropertyChanged;
    }

    // ......................................................................
    void NorthAngle_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Renames the event to NorthAngle so the orientation handler takes its north-angle branch,
      // whatever name the inner view model raised.
      OrientationVM_PropertyChanged(sender, new PropertyChangedEventArgs("NorthAngle"));
    }

    // ......................................................................
    void NearClippingDistance_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Mode and distance are written together, so the current mode is sent again with every
      // distance edit.
      m_file_options.SetNearClippingModeAndDistance(
        PerformanceVM.NearClippingMode.Value,
        PerformanceVM.NearClippingDistance.Value
      );
    }

    // ......................................................................
    void FarClippingDistance_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      m_file_options.SetFarClippingModeAndDistance(
        PerformanceVM.FarClippingMode.Value,
        PerformanceVM.FarClippingDistance.Value
      );
    }

    // ......................................................................
    public void OrientationVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Three cases. A new up choice rewrites the whole orientation. An edit of a north component
      // rewrites it from the typed vectors. A north-angle edit sets the angle and then copies the
      // resulting north vector back into the panel.
      if (e.PropertyName == "UpDirection")
      {
        // Preset choices map to fixed axes; for example, PlusZ gives (0, 0, 1). Custom, the only
        // remaining value, falls through to the typed UpX/UpY/UpZ.
        UnitVector3D up =
          OrientationVM.UpDirection.Value == Direction.PlusY ?
            new UnitVector3D(0, 1, 0) :
            OrientationVM.UpDirection.Value == Direction.MinusY ?
              new UnitVector3D(0, -1, 0) :
              OrientationVM.UpDirection.Value == Direction.PlusZ ?
                new UnitVector3D(0, 0, 1) :
                OrientationVM.UpDirection.Value == Direction.MinusZ ?
                  new UnitVector3D(0, 0, -1) :
                  new UnitVector3D(OrientationVM.UpX, OrientationVM.UpY, OrientationVM.UpZ);

        // North is taken from the panel fields as they stand, so changing the up choice keeps the
        // current north vector.
        UnitVector3D north =
          new UnitVector3D(
            OrientationVM.NorthX,
            OrientationVM.NorthY,
            OrientationVM.NorthZ
          );

        m_file_options.SetOrientation(up, north);
      }
      else if (!m_syncing_north_angle &&
        e.PropertyName.Length == 6 &&
        e.PropertyName.StartsWith("North")
      )
      {
        // Reached for NorthX, NorthY or NorthZ: each is six characters long and starts with North.
        // NorthAngle has ten characters and is not matched here.
        UnitVector3D north = new UnitVector3D(
          OrientationVM.NorthX,
          OrientationVM.NorthY,
          OrientationVM.NorthZ
        );

        UnitVector3D up = new UnitVector3D(
          OrientationVM.UpX,
          OrientationVM.UpY,
          OrientationVM.UpZ
        );

        m_file_options.SetOrientation(up, north);
      }
      else if (!m_syncing_north_angle && e.PropertyName == "NorthAngle")
      {
        // The north vector held by the file options is read back after the angle is set, so the
        // panel's north components show the new direction.
        m_file_options.SetNorthAngle(OrientationVM.NorthAngle.Value);

        // Set before the three assignments below. Each of them can raise a north component change
        // that would otherwise re-enter this method and call SetOrientation again.
        m_syncing_north_angle = true;

        UnitVector3D north = m_file_options.GetOrientation().Item2;

        OrientationVM.NorthX = north.X;
        OrientationVM.NorthY = north.Y;
        OrientationVM.NorthZ = north.Z;

        // Cleared afterwards so that later typed edits of the north components are written again.
        m_syncing_north_angle = false;
      }
    }

    // ......................................................................
    public void PerformanceVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Each panel property maps to one setter. Names not matched here lead to no write, including
      // the clipping distances, which have their own handlers.
      if (e.PropertyName == nameof(PerformanceVM.FrameRate))
      {
        m_file_options.SetSpeed(PerformanceVM.FrameRate);
      }
      else if (e.PropertyName == nameof(PerformanceVM.BackfaceMode))
      {
        m_file_options.SetBackfaceCullingMode(PerformanceVM.BackfaceMode.Value);
      }
      else if (e.PropertyName == nameof(PerformanceVM.NearClippingMode))
      {
        m_file_options.SetNearClippingModeAndDistance(
          PerformanceVM.NearClippingMode.Value,
          PerformanceVM.NearClippingDistance.Value
        );
      }
      else if (e.PropertyName == nameof(PerformanceVM.FarClippingMode))
      {
        m_file_options.SetFarClippingModeAndDistance(
          PerformanceVM.FarClippingMode.Value,
          PerformanceVM.FarClippingDistance.Value
        );
      }
      else if (e.PropertyName == nameof(PerformanceVM.PixelCullBelow))
      {
        m_file_options.SetAreaCullThreshold(PerformanceVM.PixelCullBelow);
      }
      else if (e.PropertyName == nameof(PerformanceVM.PixelCullIsEnabled))
      {
        // Disabling culling writes a threshold of 0 while PixelCullBelow keeps its value, so
        // re-enabling restores it. For example, with PixelCullBelow at 5, unchecking writes 0 and
        // checking again writes 5.
        if (PerformanceVM.PixelCullIsEnabled == false)
        {
          m_file_options.SetAreaCullThreshold(0);
        }
        else
        {
          m_file_options.SetAreaCullThreshold(PerformanceVM.PixelCullBelow);
        }
      }
      else
      {
        var ignored_properties = new string[] {
          nameof(PerformanceVM.NearClippingDistance),
          nameof(PerformanceVM.FarClippingDistance),
          nameof(PerformanceVM.NearClippingDistanceEnabled),
          nameof(PerformanceVM.FarClippingDistanceEnabled),
          nameof(PerformanceVM.FixedClippingPlaneWarningVisibility),
          nameof(PerformanceVM.ClippingModes),
          nameof(PerformanceVM.BackfaceModes),
          nameof(PerformanceVM.Is3dModel),
          nameof(PerformanceVM.PixelCullIsChecked),
          nameof(PerformanceVM.PixelCullIsEnabled),
          nameof(PerformanceVM.PixelCullBelow),
        };
      }
    }

    // ......................................................................
    public void UiUnloaded()
    {
      // Must mirror the constructor's subscriptions. The lighting and orientation panels exist
      // only for 3D models, so they are detached under the same check.
      if (m_file_options.GetIs3dModel())
      {
        LightingVM.PropertyChanged -=
            LightingVM_PropertyChanged;

        OrientationVM.PropertyChanged -=
            OrientationVM_PropertyChanged;

        OrientationVM.NorthAngle.PropertyChanged -=
            NorthAngle_PropertyChanged;
      }

      PerformanceVM.PropertyChanged -=
          PerformanceVM_PropertyChanged;

      PerformanceVM.FarClippingDistance.PropertyChanged -=
          FarClippingDistance_PropertyChanged;

      PerformanceVM.NearClippingDistance.PropertyChanged -=
          NearClippingDistance_PropertyChanged;
    }

    // ......................................................................
    public void LightingVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The panel works in percent, and the file options receive the value divided by 100.
      if (e.PropertyName == "HeadlightAmbientPercent")
      {
        m_file_options.SetHeadlightAmbient(LightingVM.HeadlightAmbientPercent / 100);
      }
      else if (e.PropertyName == "HeadlightIntensityPercent")
      {
        m_file_options.SetHeadlightIntensity(LightingVM.HeadlightIntensityPercent / 100);
      }
      else if (e.PropertyName == "GlobalAmbientSlider")
      {
        // A slider change is written as the panel's resulting color, not as the slider value.
        m_file_options.SetGlobalAmbient(LightingVM.GlobalAmbientColor);
      }
    }

    // ......................................................................
    public static Color ColorFromTuple3(Tuple<double, double, double> t3)
    {
      // The tuple items map in order to the Color's three components.
      return new Color(t3.Item1, t3.Item2, t3.Item3);
    }

    // VMs
    public FileOptionsLightingPanelVM LightingVM { get; private set; }
    public FileOptionsOrientationPanelVM OrientationVM { get; private set; }
    public FileOptionsPerformancePanelVM PerformanceVM { get; private set; }

    /// <summary>
    /// Snapshot panels built from the opening values. Like the live ones, the lighting and
    /// orientation snapshots stay null for models that are not 3D.
    /// </summary>
    public FileOptionsLightingPanelVM OriginalLightingVM { get; private set; }
    public FileOptionsOrientationPanelVM OriginalOrientationVM { get; private set; }
    public FileOptionsPerformancePanelVM OriginalPerformanceVM { get; private set; }

    // Visibility properties
    public Visibility LightingTabVisibility =>
      m_file_options.GetIs3dModel() ? Visibility.Collapsed : Visibility.Hidden;

    public Visibility OrientationTabVisibility =>
      m_file_options.GetIs3dModel() ? Visibility.Collapsed : Visibility.Hidden;
  }
}
