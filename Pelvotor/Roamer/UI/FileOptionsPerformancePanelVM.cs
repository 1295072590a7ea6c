/*
 * Backs the performance options panel. The constructor turns raw frame rate, culling and clipping
 * values into selectable localized entries and unit-aware distance editors, and each setter
 * reports changes through OnPropertyChanged for binding. The near and far clipping modes drive the
 * derived enabled flags and the fixed-plane warning, so their setters also announce those derived
 * names. A defaults command resets the frame rate, the backface mode, both clipping modes and area
 * culling, but leaves the two distances as they are.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Roamer.Interop;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using LcUResource = PelvoTor.clr.LcUResource;
    public class FileOptionsPerformancePanelVM : BaseVM
    {
        public FileOptionsPerformancePanelVM(double frame_rate, BackfaceCullingMode backface_culling_mode,
            ClippingMode near_clipping_mode, double near_clipping_distance,
            ClippingMode far_clipping_mode, double far_clipping_distance,
            bool is_3d_model, int area_culling_threshold)
            : base("FileOptionsPerformancePanelVM")
        {
            // Each entry pairs a looked-up display label with one ClippingMode value. The near and
            // far selectors share this one list, which is why the defaults command can give both
            // of them the very same entry.
            ClippingModes = new List<LocalisedEnum<ClippingMode>> {
                new LocalisedEnum<ClippingMode>(LcUResource.FindString("RoamerUI_UIString_Performance_Culling_Automatic", "Automatic*"),
                    ClippingMode.kLcClipAllPercentAuto),
                new LocalisedEnum<ClippingMode>(LcUResource.FindString("RoamerUI_UIString_Performance_Culling_Constrained", "Constrained*"),
                    ClippingMode.kLcClipAllPercentManual),
                new LocalisedEnum<ClippingMode>(LcUResource.FindString("RoamerUI_UIString_Performance_Culling_Fixed", "Fixed*"),
                    ClippingMode.kLcClipAllFixed)
            };

            BackfaceModes = new List<LocalisedEnum<BackfaceCullingMode>> {
                new LocalisedEnum<BackfaceCullingMode>(LcUResource.FindString("RoamerUI_UIString_Performance_Culling_Backface_Off", "Off*"),
                    BackfaceCullingMode.kLcBfNone),
                new LocalisedEnum<BackfaceCullingMode>(LcUResource.FindString("RoamerUI_UIString_Performance_Culling_Backface_Solid", "Solid*"),
                    BackfaceCullingMode.kLcBfSurface),
                new LocalisedEnum<BackfaceCullingMode>(LcUResource.FindString("RoamerUI_UIString_Performance_Culling_Backface_On", "On*"), 
                    BackfaceCullingMode.kLcBfTri)
            };

            FarClippingDistance = new LinearUnitVm("FarClippingDistance", false);
            NearClippingDistance = new LinearUnitVm("NearClippingDistance", false);

            FrameRate = frame_rate;
            // Find returns the list's own instance whose Value matches, so the reference
            // comparisons in the setters compare against these same objects. A mode that is
            // missing from the list yields null.
            NearClippingMode = ClippingModes.Find(m => m.Value == near_clipping_mode);
            NearClippingDistance.Value = near_clipping_distance;
            FarClippingMode = ClippingModes.Find(m => m.Value == far_clipping_mode);
            FarClippingDistance.Value = far_clipping_distance;
            BackfaceMode = BackfaceModes.Find(m => m.Value == backface_culling_mode);
            Is3dModel = is_3d_model;

            // A threshold of zero means area culling is off: the field falls back to 1 and the box
            // is unchecked. A positive value such as 8 is shown as 8 with the box checked. A
            // negative value is copied unchanged and leaves the box unchecked.
            PixelCullBelow = (area_culling_threshold == 0) ? 1 : area_culling_threshold;
            PixelCullIsChecked = (area_culling_threshold > 0);
        }

        private void NearClippingDistance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("NearClippingDistance");
        }

        private void FarClippingDistance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("FarClippingDistance");
        }
        
        public double FrameRate
        {
            get => m_frame_rate;
            set
            {
                // This is an exact double comparison, so only a real change raises FrameRate.
                if (value != m_frame_rate)
                {
                    m_frame_rate = value;
                    OnPropertyChanged("FrameRate");
                }
            }
        }
        private double m_frame_rate;

        public List<LocalisedEnum<ClippingMode>> ClippingModes { get; private set; }

        public LocalisedEnum<ClippingMode> NearClippingMode
        {
            get => m_near_clipping_mode;
            set
            {
                // The comparison is by reference. Entries are the shared instances from
                // ClippingModes, so picking the same entry again raises nothing.
                if (!ReferenceEquals(m_near_clipping_mode, value))
                {
                    m_near_clipping_mode = value;
                    OnPropertyChanged("NearClippingMode");
                    // Both derived properties read NearClippingMode, so they must be announced
                    // again whenever it changes.
                    OnPropertyChanged("NearClippingDistanceEnabled");
                    OnPropertyChanged("FixedClippingPlaneWarningVisibility");
                }
            }
        }
        private LocalisedEnum<ClippingMode> m_near_clipping_mode;

        public LinearUnitVm NearClippingDistance { get; set; }

        public LocalisedEnum<ClippingMode> FarClippingMode
        {
            get => m_far_clipping_mode;
            set
            {
                if (!ReferenceEquals(m_far_clipping_mode, value))
                {
                    m_far_clipping_mode = value;
                    OnPropertyChanged("FarClippingMode");
                    // FarClippingDistanceEnabled and the warning both read the far mode.
                    OnPropertyChanged("FarClippingDistanceEnabled");
                    OnPropertyChanged("FixedClippingPlaneWarningVisibility");
                }
            }
        }
        private LocalisedEnum<ClippingMode> m_far_clipping_mode;

        public LinearUnitVm FarClippingDistance { get; set; }
        public List<LocalisedEnum<BackfaceCullingMode>> BackfaceModes { get; private set; }

        public LocalisedEnum<BackfaceCullingMode> BackfaceMode
        {
            get => m_backface_mode;
            set
            {
                if (!ReferenceEquals(value, m_backface_mode))
                {
                    m_backface_mode = value;
                    OnPropertyChanged("BackfaceMode");
                }
            }
        }
        private LocalisedEnum<BackfaceCullingMode> m_backface_mode;

        /// <summary>
        /// A distance can be edited only for Constrained or Fixed; Automatic disables the editor.
        /// </summary>
        public bool NearClippingDistanceEnabled => (NearClippingMode.Value != ClippingMode.kLcClipAllPercentAuto);

        public bool FarClippingDistanceEnabled => (FarClippingMode.Value != ClippingMode.kLcClipAllPercentAuto);

        /// <summary>
        /// Shown when either plane uses Fixed. Hidden rather than Collapsed keeps the warning's
        /// layout space reserved while it is not shown.
        /// </summary>
        public Visibility FixedClippingPlaneWarningVisibility =>
            (NearClippingMode.Value == ClippingMode.kLcClipAllFixed || FarClippingMode.Value == ClippingMode.kLcClipAllFixed)
                ? Visibility.Visible
                : Visibility.Hidden;

        public bool Is3dModel { get; set; }

        /// <summary>
        /// The command is created once, on first read, and then reused. NearClippingMode is
        /// assigned before FarClippingMode copies it, so both planes end up on the same Automatic
        /// entry and both distance editors are disabled. PixelCullBelow of 1 with the box checked
        /// matches what the constructor produces for a threshold of 1.
        /// </summary>
        public DelegateCommand DefaultsCommand
        {
            get
            {
                if (m_defaults_command == null)
                    m_defaults_command = new DelegateCommand(() =>
                    {
                        FrameRate = 6.0;
                        BackfaceMode = BackfaceModes.Find(m => m.Value == BackfaceCullingMode.kLcBfSurface);
                        NearClippingMode = ClippingModes.Find(m => m.Value == ClippingMode.kLcClipAllPercentAuto);
                        FarClippingMode = NearClippingMode;
                        PixelCullBelow = 1;
                        PixelCullIsChecked = true;
                    });
                return m_defaults_command;
            }
        }

        private DelegateCommand m_defaults_command;

        /// <summary>
        /// This and AdvancedVisibility depend only on Is3dModel and collapse their sections for a
        /// model that is not 3D.
        /// </summary>
        public Visibility ClippingPlanesVisibility
        {
            get
            {
                if (!Is3dModel)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility AdvancedVisibility
        {
            get
            {
                if (!Is3dModel)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Nullable so it can bind to a three-state check box. Only true makes PixelCullIsEnabled
        /// true, so both null and false disable it.
        /// </summary>
        public bool? PixelCullIsChecked
        {
            get => m_pixel_cull_is_checked;
            set
            {
                if (m_pixel_cull_is_checked != value)
                {
                    m_pixel_cull_is_checked = value;
                    OnPropertyChanged("PixelCullIsChecked");
                    OnPropertyChanged("PixelCullIsEnabled");
                }
            }
        }
        private bool? m_pixel_cull_is_checked = false;

        public bool PixelCullIsEnabled => PixelCullIsChecked == true;
        
        public int PixelCullBelow
        {
            get => m_pixel_cull_below;
            set
            {
                if (value != m_pixel_cull_below)
                {
                    m_pixel_cull_below = value;
                    OnPropertyChanged("PixelCullBelow");
                }
            }
        }
        /// <summary>
        /// Because the field starts at 1, the constructor's assignment of 1 for a zero threshold
        /// raises no change notification.
        /// </summary>
        private int m_pixel_cull_below = 1;
    }
}
