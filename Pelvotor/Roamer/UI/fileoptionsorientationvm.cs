/*
 * Exposes the orientation options of one FileOptions object to the orientation tab. Most
 * properties pass straight through to OrientationOptions and raise a change notification.
 * FileOptionsDialogVM answers each notification by calling ApplyOptions, which pushes the whole
 * FileOptions. FaceFlip is a single string presented as three choices plus a segments switch, and
 * the three hotspot flags are derived from CubeType and HotspotRegion.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Roamer.Api;
using System;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// A view model onto the file options Orientation tab (under Roamer NavCube options). 
    /// </summary>
    public class FileOptionsOrientationVM : BaseVM
    {
        public FileOptionsOrientationVM(FileOptions options)
            : base("FileOptionsOrientationVM")
        {
            Options = options;
            OrientationOptions = options.m_orientation_options;

            // Normalises FaceFlip when it is neither "Small" nor "Off": an empty string, for
            // example, makes SegmentsEnabled true, which writes "Large". "Small" and "Off" are
            // left as they are.
            if (OrientationOptions.FaceFlip != "Small") SegmentsEnabled = OrientationOptions.FaceFlip != "Off";
            // Each hotspot flag is true only for cube type "hotspot" with the matching region. The
            // flags are computed here and in the CubeType setter, so a later change to
            // HotspotRegion alone does not update them.
            Hotspot_CornerChecked = String.Equals(OrientationOptions.CubeType, "hotspot") && String.Equals(OrientationOptions.HotspotRegion, "corner");
            Hotspot_MidRadiusChecked = String.Equals(OrientationOptions.CubeType, "hotspot") && String.Equals(OrientationOptions.HotspotRegion, "outer-segment");
            Hotspot_MidPlaneChecked = String.Equals(OrientationOptions.CubeType, "hotspot") && String.Equals(OrientationOptions.HotspotRegion, "segment");
        }

        /// <summary>
        /// These are public fields rather than properties, so CopyProperties does not copy them
        /// when the dialog restores values.
        /// </summary>
        public readonly FileOptions Options;
        public readonly RoamaOrientationOptions OrientationOptions;

        public bool? ClickToLookAt { get { return OrientationOptions.ClickToLookAt; } set { OrientationOptions.ClickToLookAt = value; OnPropertyChanged("ClickToLookAt"); } }
        public double? LookAtAnimDurInSeconds { get { return OrientationOptions.LookAtAnimDurInSeconds; } set { OrientationOptions.LookAtAnimDurInSeconds = value; OnPropertyChanged("LookAtAnimDurInSeconds"); } }

        public double? AnimateViewChangeSecs { get { return OrientationOptions.AnimateViewChangeSecs; } set { OrientationOptions.AnimateViewChangeSecs = value; OnPropertyChanged("AnimateViewChangeSecs"); } }

        /// <summary>
        /// The north arrow settings live in the nested NavOptions.NavCube object of the same
        /// options.
        /// </summary>
        public bool? DisplayNorthArrow { get { return OrientationOptions.NavOptions.NavCube.DisplayNorthArrow; } set { OrientationOptions.NavOptions.NavCube.DisplayNorthArrow = value; OnPropertyChanged("DisplayNorthArrow"); } }
        public bool? NorthRelativeToModel { get { return OrientationOptions.NavOptions.NavCube.NorthRelativeToModel; } set { OrientationOptions.NavOptions.NavCube.NorthRelativeToModel = value; OnPropertyChanged("NorthRelativeToModel"); } }
        public double? NorthDirectionAngle { get { return OrientationOptions.NavOptions.NavCube.NorthDirectionAngle; } set { OrientationOptions.NavOptions.NavCube.NorthDirectionAngle = value; OnPropertyChanged("NorthDirectionAngle"); } }

        public bool? DollyBackspaceConversionEnabled { get { return OrientationOptions.DollyBackspaceConversionEnabled; } set { OrientationOptions.DollyBackspaceConversionEnabled = value; OnPropertyChanged("DollyBackspaceConversionEnabled"); } }

        /// <summary>
        /// Setting the type recomputes the three hotspot flags and notifies them before CubeType
        /// itself. Any type other than "hotspot" clears all three.
        /// </summary>
        public String CubeType
        {
            get { return OrientationOptions.CubeType; }
            set
            {
                OrientationOptions.CubeType = value;
                Hotspot_CornerChecked = String.Equals(value, "hotspot") && String.Equals(OrientationOptions.HotspotRegion, "corner");
                Hotspot_MidRadiusChecked = String.Equals(value, "hotspot") && String.Equals(OrientationOptions.HotspotRegion, "outer-segment");
                Hotspot_MidPlaneChecked = String.Equals(value, "hotspot") && String.Equals(OrientationOptions.HotspotRegion, "segment");
                OnPropertyChanged("Hotspot_CornerChecked");
                OnPropertyChanged("Hotspot_MidRadiusChecked");
                OnPropertyChanged("Hotspot_MidPlaneChecked");
                OnPropertyChanged("CubeType");
            }
        }

        public bool? Hotspot_CornerChecked { get; private set; }
        public bool? Hotspot_MidRadiusChecked { get; private set; }
        public bool? Hotspot_MidPlaneChecked { get; private set; }

        /// <summary>
        /// Setting one of these to true writes its name. Setting it to false writes an empty
        /// string, which none of the three getters matches and which SegmentsEnabled reads as
        /// enabled. Each setter notifies only its own name.
        /// </summary>
        public bool? FaceFlip_Small { get { return String.Equals(OrientationOptions.FaceFlip, "Small"); } set { OrientationOptions.FaceFlip = value == true ? "Small" : ""; OnPropertyChanged("FaceFlip_Small"); } }
        public bool? FaceFlip_Large { get { return String.Equals(OrientationOptions.FaceFlip, "Large"); } set { OrientationOptions.FaceFlip = value == true ? "Large" : ""; OnPropertyChanged("FaceFlip_Large"); } }
        public bool? FaceFlip_Off { get { return String.Equals(OrientationOptions.FaceFlip, "Off"); } set { OrientationOptions.FaceFlip = value == true ? "Off" : ""; OnPropertyChanged("FaceFlip_Off"); } }
        /// <summary>
        /// Any FaceFlip value other than "Off" counts as enabled. Turning segments on always writes
        /// "Large", so a previous "Small" is replaced; all three face flip choices are notified
        /// along with it.
        /// </summary>
        public bool? SegmentsEnabled { get { return OrientationOptions.FaceFlip != "Off"; } set { OrientationOptions.FaceFlip = value == true ? "Large" : "Off"; OnPropertyChanged("FaceFlip_Large"); OnPropertyChanged("FaceFlip_Small"); OnPropertyChanged("FaceFlip_Off"); OnPropertyChanged("SegmentsEnabled"); } }

        /// <summary>
        /// FileOptionsDialogVM calls this from its PropertyChanged handler, so each edit is pushed
        /// to the shared FileOptions at once. The push sits between DisableNotification and
        /// EnableNotification.
        /// </summary>
        public void ApplyOptions()
        {
            DisableNotification();
            Options.ApplyChanges();
            EnableNotification();
        }

        /// <summary>
        /// Writes each listed option back to itself through its setter, which raises a change
        /// notification for it, then applies the options. Reassigning CubeType also recomputes the
        /// hotspot flags.
        /// </summary>
        public void PropertyChangedUpdateUIVariables(string update_prop, object sender)
        {
           
            AnimateViewChangeSecs = OrientationOptions.AnimateViewChangeSecs;
            LookAtAnimDurInSeconds = OrientationOptions.LookAtAnimDurInSeconds;
            ClickToLookAt = OrientationOptions.ClickToLookAt;
            DisplayNorthArrow = OrientationOptions.NavOptions.NavCube.DisplayNorthArrow;
            NorthRelativeToModel = OrientationOptions.NavOptions.NavCube.NorthRelativeToModel;
            DollyBackspaceConversionEnabled = OrientationOptions.DollyBackspaceConversionEnabled;
            CubeType = OrientationOptions.CubeType;
            ApplyOptions();
        }
    }
}
